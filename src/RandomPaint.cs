/*
 * Gives each listed part's material its own random opaque colour once at start, with red, green
 * and blue each drawn independently between 0 and 1.
 */
using UnityEngine;

public class RandomPaint : MonoBehaviour {

	public Transform[] Parts;
	private float paintColorRed;
	private float paintColorGreen;
	private float paintColorBlue;

	public void Start () {

		for (int i = 0; i < Parts.Length; i++) {

			paintColorRed =  UnityEngine.Random.Range (0f , 1f);
			paintColorGreen =  UnityEngine.Random.Range (0f , 1f);
			paintColorBlue =  UnityEngine.Random.Range (0f , 1f);

			Parts[i].renderer.material.color = new Color(paintColorRed, paintColorGreen, paintColorBlue);	
		}
	}
}
