/*
 * Sends a race-start signal when created, then marks the race started and tells the CarAI_V3
 * component that the pace car is out.
 */
using System;
using UnityEngine;

[Serializable]
public class StartFake : MonoBehaviour
{
	public int start  = 0;
	public int startTime  = 0;
	private float tiempoVuelta  = 0f;
	private float tiempoRecord  = 0f;
	private object tiempo;
	private int lap  = -1;
	private int cont  = 0;
	private object paceScript;
	private bool paceOut  = false;
	private object tempPoints;
	private object racePosition;
	public GameObject[] racers;

	public void Awake()
	{
		bool startRace = true;
		// Awake sends StartRaceAll to this object and its children before any Start runs.
		BroadcastMessage("StartRaceAll", startRace);
	}

	public void Start()
	{
		paceScript = GetComponent("CarAI_V3");
		tempPoints = 0;
		racePosition = 0;
		start = 1;
		paceOut = true;
		((Component)paceScript).BroadcastMessage("PaceCarOut", paceOut);
	}
}
