/*
 * Spins this object about its local up axis at six degrees per second, whatever the frame rate.
 */
using System;
using UnityEngine;

[Serializable]
public class Basic_Rotate : MonoBehaviour
{
	public void Update()
	{
		this.transform.Rotate(Vector3.up * Time.deltaTime * 6f);
	}
}
