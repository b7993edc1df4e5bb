/*
 * Keeps the camera aimed at the racer chosen by ControlTiempo on "GameHUD", zooming the field of
 * view by distance and scaling fog from it.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class SmoothLookAt : MonoBehaviour
{
	public Transform target;
	private object cameraScript;
	private object targetCar;
	public GameObject[] racers;
	private object RacersScript;

	public void Update()
	{
		// The field of view narrows by half the distance: 20 units gives 35, and 70 gives 10,
		// which is clamped to 15.
		camera.fieldOfView = 45 - Mathf.Abs((transform.position - target.position).magnitude) / 2;
		camera.fieldOfView = Mathf.Clamp(camera.fieldOfView, 15, 45);
		RenderSettings.fogDensity = Mathf.Clamp(camera.fieldOfView / 3000, 0.001f, 0.005f);
	}

	public void LateUpdate()
	{
		// The index comes from ControlTiempo every LateUpdate, so Start must have found the HUD
		// and the racers first.
		targetCar = RuntimeServices.GetProperty(RacersScript, "targetCar");
		target = racers[RuntimeServices.UnboxInt32(targetCar)].transform;
		if (target)
		{
			transform.LookAt(target);
		}
	}

	public void Start()
	{
		if (rigidbody)
		{
			rigidbody.freezeRotation = true;
		}
		GameObject hud = GameObject.Find("GameHUD");
		RacersScript = hud.GetComponent("ControlTiempo");
		racers = (GameObject[])RuntimeServices.Coerce(RuntimeServices.GetProperty(RacersScript, "racers"), typeof(GameObject[]));
	}
}
