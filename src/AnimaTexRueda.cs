/*
 * Scrolls this object's main texture sideways each frame by the speed of the CarAI_V3 on
 * targetScript.
 */
using System;
using UnityEngine;

[Serializable]
public class AnimaTexRueda : MonoBehaviour
{
	public GameObject targetScript;

	public void Update()
	{
		// Speed is divided by 10 and negated; velocidad 25 gives offset -2.5.
		float offset = -((CarAI_V3)this.targetScript.GetComponent(typeof(CarAI_V3))).velocidad / 10;
		this.renderer.material.SetTextureOffset("_MainTex", new Vector2(offset, 0f));
	}
}
