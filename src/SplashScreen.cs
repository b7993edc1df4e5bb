/*
 * Component with an empty Update, so it has no behaviour of its own.
 */
using System;
using UnityEngine;

[Serializable]
public class SplashScreen : MonoBehaviour
{
	public void Update()
	{
	}
}
