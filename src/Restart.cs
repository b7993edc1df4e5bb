/*
 * Reloads the scene at build index 0 whenever R is pressed.
 */
using UnityEngine;

public class Restart : MonoBehaviour {

	public void Update() {
		if (Input.GetKeyDown("r"))
			Application.LoadLevel(0);
	}
}
