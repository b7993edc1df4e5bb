/*
 * Resets the car to a start transform, or lifts it in place, and clears its velocities. This
 * happens while the ResetCar button is held, or with Auto on after the car stays airborne or stuck
 * longer than stuckTimeLimit seconds. The wheel checks read wheels, which only Main fills, so Main
 * must run first.
 */
using UnityEngine;

public class RestartWhenStuck : MonoBehaviour {

	public bool Auto = false;
	public float stuckTimeLimit = 5f;
	public Transform startPosition;

	private float stuckTime = 0f;
	private Component[] wheels;

	public void Update() {
		if (Input.GetButton("ResetCar"))
			ResetCar();
		else {
			if (Auto && ( (!IsAnyWheelGrounded())
			  || (IsCarStuck()) )) {
				
				// Time builds up only over consecutive bad frames; any frame that is grounded and
				// not stuck sets it back to zero.
				stuckTime += Time.deltaTime;
				if (stuckTime > stuckTimeLimit) {
					ResetCar();
					stuckTime = 0f;
				}
			} else {
				stuckTime = 0f;
			}
		}
	}

	public bool IsCarStuck() {

		float averageRpm = 0f;
		foreach (WheelCollider wheel in wheels)
			averageRpm += Mathf.Abs(wheel.rpm);
		averageRpm /= wheels.Length;

		// Stuck means wheels averaging above 10 rpm, by absolute value, while the body moves
		// slower than 0.1 units per second (squared speed under 0.01).
		bool stuck = (averageRpm > 10);
		
		if (averageRpm > 10) {
			stuck = GetComponent<Rigidbody>().velocity.sqrMagnitude < 0.01f;
		}
		return stuck;
	}

	public bool IsAnyWheelGrounded() {
		foreach (WheelCollider wheel in wheels)
			if (wheel.isGrounded)
				return true;
		return false;
	}

	public void ResetCar() {
		if (startPosition) {
			transform.position = startPosition.position;
			transform.rotation = startPosition.rotation;
		} else {
			transform.position += new Vector3(0, 0.1f, 0);
			transform.rotation = Quaternion.identity;
		}
		GetComponent<Rigidbody>().velocity = Vector3.zero;
		GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
	}

	public void Main () {
		wheels = GetComponentsInChildren(typeof(WheelCollider));
	}
}
