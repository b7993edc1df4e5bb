/*
 * Cycles the material texture through an array over time, one entry per changeInterval seconds.
 */
using System;
using UnityEngine;

[Serializable]
public class Semaforo : MonoBehaviour
{
	public Texture texture;
	public Texture[] textures;
	public float changeInterval  = 0.33f;

	public void Update()
	{
		if (textures.Length == 0)
		{
			return;
		}
		// At 0.33 seconds per texture, Time.time 1.0 gives index 3, which then wraps by the array
		// length.
		int index = checked((int)(Time.time / changeInterval));
		index %= textures.Length;
		renderer.material.mainTexture = textures[index];
	}

	public void Main()
	{
		renderer.material.mainTexture = texture;
	}
}
