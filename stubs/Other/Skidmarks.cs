// Stand-in for Skidmarks: records skid sections in a fixed-size ring, each linked to the section
// laid before it on the same wheel. Nothing is drawn. Written from its callers; see README.md.
using UnityEngine;

public class Skidmarks : MonoBehaviour
{
	public class Section
	{
		public Vector3 position, normal;
		public float intensity;
		public int lastIndex;
	}

	public int maxMarks = 1024;
	public Section[] sections;
	int count;

	/// <summary>Adds a section at pos and returns its index; lastIndex links it to the previous one (-1 for none).</summary>
	public int AddSkidMark(Vector3 pos, Vector3 normal, float intensity, int lastIndex)
	{
		if (sections == null) sections = new Section[maxMarks];
		int index = count % maxMarks;
		sections[index] = new Section { position = pos, normal = normal, intensity = Mathf.Clamp01(intensity), lastIndex = lastIndex };
		count++;
		return index;
	}
}
