using System;
using UnityEngine;
using Boo.Lang;
using Boo.Lang.Runtime;
using Boo.Lang.Builtins;

[Serializable]
public class Baricentro : MonoBehaviour
{
	public Baricentro()
	{
	}

	public void Update()
	{
		// The normal is drawn only while the left mouse button is held down.
		if (!Input.GetMouseButton(0))
		{
			return;
		}
		RaycastHit raycastHit = default(RaycastHit);
		if (!Physics.Raycast(this.camera.ScreenPointToRay(Input.mousePosition), out raycastHit))
		{
			return;
		}
		// Only mesh colliders with a shared mesh give triangle data, so every other hit is
		// ignored.
		MeshCollider meshCollider = raycastHit.collider as MeshCollider;
		if (meshCollider == null || (UnityEngine.Object)meshCollider.sharedMesh == null)
		{
			return;
		}
		Mesh sharedMesh = meshCollider.sharedMesh;
		Vector3[] normals = sharedMesh.normals;
		int[] triangles = sharedMesh.triangles;
		// Triangle n uses entries 3n, 3n+1 and 3n+2 of the triangle array as the indices of its
		// vertices.
		int num = RuntimeServices.NormalizeArrayIndex(triangles, checked(raycastHit.triangleIndex * 3 + 0));
		int index = triangles[num];
		int index2 = RuntimeServices.NormalizeArrayIndex(normals, index);
		Vector3 vector = normals[index2];
		int num2 = RuntimeServices.NormalizeArrayIndex(triangles, checked(raycastHit.triangleIndex * 3 + 1));
		int index3 = triangles[num2];
		int index4 = RuntimeServices.NormalizeArrayIndex(normals, index3);
		Vector3 vector2 = normals[index4];
		int num3 = RuntimeServices.NormalizeArrayIndex(triangles, checked(raycastHit.triangleIndex * 3 + 2));
		int index5 = triangles[num3];
		int index6 = RuntimeServices.NormalizeArrayIndex(normals, index5);
		Vector3 vector3 = normals[index6];
		Vector3 barycentricCoordinate = raycastHit.barycentricCoordinate;
		// The barycentric weights add up to 1, so the result blends the three vertex normals by
		// how close the hit is to each vertex.
		Vector3 vector4 = vector * barycentricCoordinate.x + vector2 * barycentricCoordinate.y + vector3 * barycentricCoordinate.z;
		vector4 = vector4.normalized;
		Transform transform = (Transform)RuntimeServices.Coerce(RuntimeServices.GetProperty(raycastHit.collider, "transform"), typeof(Transform));
		// Mesh normals are in local space and are turned into world space before drawing.
		vector4 = transform.TransformDirection(vector4);
		Debug.DrawRay(raycastHit.point, vector4);
	}

	public void Main()
	{
	}
}
