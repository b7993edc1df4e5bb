/*
 * While the left mouse button is held, casts a ray from this camera through the cursor and draws a
 * debug ray along the smoothed surface normal where it hits a mesh collider.
 */
using System;
using UnityEngine;

[Serializable]
public class Baricentro : MonoBehaviour
{
	public void Update()
	{
		if (!Input.GetMouseButton(0))
		{
			return;
		}
		RaycastHit raycastHit;
		if (!Physics.Raycast(this.camera.ScreenPointToRay(Input.mousePosition), out raycastHit))
		{
			return;
		}
		MeshCollider meshCollider = raycastHit.collider as MeshCollider;
		// Only a mesh collider with a mesh has triangles and normals to read.
		if (meshCollider == null || meshCollider.sharedMesh == null)
		{
			return;
		}
		Mesh sharedMesh = meshCollider.sharedMesh;
		Vector3[] normals = sharedMesh.normals;
		int[] triangles = sharedMesh.triangles;
		// Each triangle takes three consecutive entries in triangles, so hit triangle 4 reads
		// entries 12, 13 and 14.
		Vector3 normal0 = normals[triangles[raycastHit.triangleIndex * 3 + 0]];
		Vector3 normal1 = normals[triangles[raycastHit.triangleIndex * 3 + 1]];
		Vector3 normal2 = normals[triangles[raycastHit.triangleIndex * 3 + 2]];
		Vector3 barycentricCoordinate = raycastHit.barycentricCoordinate;
		// The barycentric weights blend the three vertex normals.
		Vector3 interpolatedNormal = normal0 * barycentricCoordinate.x + normal1 * barycentricCoordinate.y + normal2 * barycentricCoordinate.z;
		interpolatedNormal = interpolatedNormal.normalized;
		// Mesh normals are in local space; this turns the normal into world space to match the hit
		// point.
		interpolatedNormal = raycastHit.collider.transform.TransformDirection(interpolatedNormal);
		Debug.DrawRay(raycastHit.point, interpolatedNormal);
	}
}
