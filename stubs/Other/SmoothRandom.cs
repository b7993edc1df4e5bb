// Stand-in for SmoothRandom: smooth noise moving with Time.time x speed. Written from its
// callers; see README.md.
using System;
using UnityEngine;

public static class SmoothRandom
{
	/// <summary>Each axis in 0..1, from two sine waves of unrelated frequencies per axis.</summary>
	public static Vector3 GetVector3(float speed)
	{
		float t = Time.time * speed;
		return new Vector3(Wave(t, 1.0f, 0.37f), Wave(t, 1.31f, 2.11f), Wave(t, 0.83f, 4.73f));
	}

	static float Wave(float t, float frequency, float phase)
	{
		return (float)(0.5 + 0.3 * Math.Sin(t * frequency + phase) + 0.2 * Math.Sin(t * frequency * 2.39 + phase * 1.7));
	}
}
