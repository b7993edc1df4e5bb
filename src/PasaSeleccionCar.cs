/*
 * Holds the menu choices for car, track, direction, mode and driver, set through methods that take
 * object arguments so BroadcastMessage callers can pass boxed values, converted with
 * Convert.ToInt32. Each frame Update derives the lap count from the car index, refreshes
 * performance from PlayerPrefs, and copies body and centerline colours from a PaintScript on the
 * ExpoScripts object when one is present.
 */
using UnityEngine;

public class PasaSeleccionCar : MonoBehaviour {
	public int pasaCar;
	public int pasaTrack;
	public int pasaDirection;
    public int pasaMode;
	private object pasaDriver;
	private int tempPoints;
	private object GlobalPoints;
	public int totalLaps;
	public int performance;
	public Color bodyColor;
	public Color centerlineColor;
	private GameObject expoObject;
	
	public void SetSelectCar (object pasaSelectCar) {
		pasaCar = System.Convert.ToInt32(pasaSelectCar);
	}
	public void SetSelectTrack (object pasaSelectTrack) {
		pasaTrack = System.Convert.ToInt32(pasaSelectTrack);
	}
	public void SetSelectDirection (object pasaSelectDirection) {
		pasaDirection = System.Convert.ToInt32(pasaSelectDirection);
	}
    public void SetSelectMode (object pasaSelectMode) {
		pasaMode = System.Convert.ToInt32(pasaSelectMode);
	}
	public void SetSelectDriver (object pasaSelectDriver) {
		pasaDriver = pasaSelectDriver;
	}
	public void SetPoints (object getTempPoints) {
		// Adds to the running total instead of replacing it: calls with 100 and then 50 leave
		// tempPoints at 150.
		tempPoints = tempPoints + System.Convert.ToInt32(getTempPoints);
	}
	public void Start () {
		tempPoints = 0;
		InitPrefs initPrefs = gameObject.GetComponent<InitPrefs>();
		GlobalPoints = initPrefs.Points;
		pasaTrack = 0; // Pasa Track
		pasaCar = 0; // Pasa Car
	}
	public void Update () {
		if (PlayerPrefs.HasKey("Performance"))
			performance =  PlayerPrefs.GetInt("Performance");
		// Car 0 gives 3 laps, car 1 gives 5 and car 2 gives 7; any other value, including -1,
		// keeps the previous count.
		if (pasaCar == 0)
			totalLaps = 3;
		else if (pasaCar == 1)
			totalLaps = 5;
		else if (pasaCar == 2)
			totalLaps = 7;

		// A -1 car is stored back as 0 only after this frame's lap count has been chosen, so 3
		// laps apply from the next frame.
		if (pasaCar == -1)
			pasaCar = 0;

		expoObject = GameObject.Find("ExpoScripts");

		if (expoObject != null && expoObject.GetComponent("PaintScript") != null) {
			PaintScript tmpColor = (PaintScript)expoObject.GetComponent("PaintScript");
			bodyColor = tmpColor.bodyColor;
			centerlineColor = tmpColor.centerlineColor;
		}
	}
}
