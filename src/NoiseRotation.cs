/*
 * Wobbles the object's local rotation each frame around the rotation it had at start. After the
 * shift by 0.5 and scaling, a SmoothRandom component of 0 gives -angularRange degrees and 1 gives
 * +angularRange.
 */
using UnityEngine;

[AddComponentMenu("Noise/Transform Rotation")]
public class NoiseRotation : MonoBehaviour {
	public float speed = 1;
	public Vector3 angularRange = new Vector3(30,30,30);
	private Quaternion baseRotation;
	
	void Start () {
		baseRotation = transform.localRotation;
	}
	
	void Update () {
		Vector3 vec = SmoothRandom.GetVector3(speed);
		
		vec -= new Vector3(0.5f,0.5f,0.5f);
		vec = Vector3.Scale(vec, angularRange*2);
		
		Quaternion rot = Quaternion.Euler(vec);
		transform.localRotation = baseRotation * rot;
	}
}
