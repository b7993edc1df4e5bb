/*
 * Holds one wheel's settings and scene references: its collider, graphic and suspension
 * transforms, steering limit, drive and handbrake flags, plus its rotation and last skid mark.
 */
using System;
using UnityEngine;

[Serializable]
public class WheelData
{
	public float rotation;
	public WheelCollider coll;
	public Transform graphic;
	public Transform lever;
	public Quaternion LeverInitRot;
	public Transform leverRef;
	public Transform DampInf;
	public Transform RefSup;
	public Transform DampSup;
	public Transform RefInf;
	public Transform palier;
	public Transform palierRef;
	public Transform springScale;
	public float springLength;
	public float maxSteerAngle;
	public int lastSkidMark;
	public bool powered;
	public bool handbrake;
	public Quaternion originalRotation;
	
	public WheelData()
	{
		this.rotation = 0f;
		this.springLength = 0f;
		this.maxSteerAngle = 0f;
		// Starts at -1, which can never be a valid array index.
		this.lastSkidMark = -1;
		this.powered = false;
		this.handbrake = false;
	}
}
