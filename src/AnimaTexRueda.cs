using System;
using UnityEngine;
using Boo.Lang.Runtime;

[Serializable]
public class AnimaTexRueda : MonoBehaviour
{
	public GameObject targetScript;
	
	public AnimaTexRueda()
	{
	}

	public void Update()
	{
		// The offset is minus velocidad divided by 10, so a speed of 20 gives an offset of -2 and
		// the texture scrolls against the direction of travel.
		object a = RuntimeServices.InvokeBinaryOperator("op_Division", RuntimeServices.InvokeUnaryOperator("op_UnaryNegation", RuntimeServices.GetProperty(this.targetScript.GetComponent(typeof(CarAI_V3)), "velocidad")), 10);
		this.renderer.material.SetTextureOffset("_MainTex", new Vector2(RuntimeServices.UnboxSingle(a), (float)0));
	}

	public void Main()
	{
	}
}
