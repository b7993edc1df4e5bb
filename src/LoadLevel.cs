/*
 * Each frame, loads the level at index levelToLoad as soon as its streamed data can be loaded.
 */
using UnityEngine;

public class LoadLevel : MonoBehaviour {
	
	public int levelToLoad;
	
	void Update () {
		if(Application.CanStreamedLevelBeLoaded(levelToLoad)){
		Application.LoadLevel (levelToLoad);
		}
		
	}
	
}
