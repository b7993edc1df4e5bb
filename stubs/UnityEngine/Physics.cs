// Stand-in for the engine's physics (UnityEngine): real ray queries against mesh colliders, and
// bodies and wheels that hold what is set on them. No motion is simulated. Not the engine; see
// README.md.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0];
		public int[] triangles = new int[0];
		public Vector3[] normals = new Vector3[0];
	}

	public class MeshFilter : Component
	{
		public Mesh mesh;
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
	}

	public class MeshCollider : Collider
	{
		public Mesh sharedMesh;
	}

	public struct RaycastHit
	{
		public Vector3 point, normal, barycentricCoordinate;
		public float distance;
		public int triangleIndex;
		public Collider collider;
		public Transform transform { get { return collider == null ? null : collider.transform; } }
	}

	public static class Physics
	{
		public static bool Raycast(Ray ray, out RaycastHit hitInfo)
		{
			RaycastHit[] hits = RaycastAll(ray.origin, ray.direction, float.PositiveInfinity);
			hitInfo = hits.OrderBy(h => h.distance).FirstOrDefault();
			return hits.Length > 0;
		}

		/// <summary>Every mesh collider triangle that the ray crosses within distance, nearest per collider.</summary>
		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float distance)
		{
			Vector3 dir = direction.normalized;
			var hits = new List<RaycastHit>();
			foreach (MeshCollider mc in Object.FindObjectsOfType(typeof(MeshCollider)).Cast<MeshCollider>())
			{
				if (!mc.enabled || mc.sharedMesh == null) continue;
				RaycastHit? best = null;
				int[] tris = mc.sharedMesh.triangles;
				for (int t = 0; t + 2 < tris.Length; t += 3)
				{
					Vector3 a = mc.transform.TransformPoint(mc.sharedMesh.vertices[tris[t]]);
					Vector3 b = mc.transform.TransformPoint(mc.sharedMesh.vertices[tris[t + 1]]);
					Vector3 c = mc.transform.TransformPoint(mc.sharedMesh.vertices[tris[t + 2]]);
					float dist, u, v;
					if (!Intersect(origin, dir, a, b, c, out dist, out u, out v) || dist > distance) continue;
					if (best.HasValue && best.Value.distance <= dist) continue;
					Vector3 n = Vector3.Cross(b - a, c - a).normalized;
					best = new RaycastHit
					{
						point = origin + dir * dist, distance = dist, triangleIndex = t / 3, collider = mc,
						normal = Vector3.Dot(n, dir) > 0 ? -n : n, barycentricCoordinate = new Vector3(1 - u - v, u, v)
					};
				}
				if (best.HasValue) hits.Add(best.Value);
			}
			return hits.ToArray();
		}

		// Moller-Trumbore: the distance along the ray and the weights of b and c at the crossing.
		static bool Intersect(Vector3 o, Vector3 d, Vector3 a, Vector3 b, Vector3 c, out float dist, out float u, out float v)
		{
			dist = u = v = 0;
			Vector3 e1 = b - a, e2 = c - a, p = Vector3.Cross(d, e2);
			float det = Vector3.Dot(e1, p);
			if (System.Math.Abs(det) < 1e-8f) return false;
			Vector3 s = o - a;
			u = Vector3.Dot(s, p) / det;
			if (u < 0 || u > 1) return false;
			Vector3 q = Vector3.Cross(s, e1);
			v = Vector3.Dot(d, q) / det;
			if (v < 0 || u + v > 1) return false;
			dist = Vector3.Dot(e2, q) / det;
			return dist >= 0;
		}

		/// <summary>The colliders whose object lies within radius of position.</summary>
		public static Collider[] OverlapSphere(Vector3 position, float radius)
		{
			return Object.FindObjectsOfType(typeof(Collider)).Cast<Collider>()
				.Where(c => c.enabled && Vector3.Distance(c.transform.position, position) <= radius).ToArray();
		}
	}

	public enum RigidbodyInterpolation { None, Interpolate, Extrapolate }

	public class Rigidbody : Component
	{
		public Vector3 velocity, angularVelocity, centerOfMass;
		public float mass = 1f, drag, angularDrag = 0.05f;
		public bool freezeRotation;
		public RigidbodyInterpolation interpolation;
		public Vector3 position { get { return transform.position; } set { transform.position = value; } }

		// A velocity change away from the explosion, falling off to none at a non-zero radius.
		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier)
		{
			Vector3 from = explosionPosition - Vector3.up * upwardsModifier;
			Vector3 away = position - from;
			float distance = Vector3.Distance(position, explosionPosition);
			if (explosionRadius > 0 && distance > explosionRadius) return;
			float falloff = explosionRadius > 0 ? 1f - distance / explosionRadius : 1f;
			velocity = velocity + away.normalized * (explosionForce * falloff / mass);
		}
		public void Sleep() { velocity = angularVelocity = Vector3.zero; }
	}

	public struct JointSpring
	{
		public float spring, damper, targetPosition;
	}

	public struct WheelFrictionCurve
	{
		public float stiffness;
	}

	public struct WheelHit
	{
		public Collider collider;
		public Vector3 point, normal;
		public float forwardSlip, sidewaysSlip;
	}

	public class WheelCollider : Collider
	{
		public float steerAngle, motorTorque, brakeTorque, radius = 0.5f, suspensionDistance = 0.1f;
		public JointSpring suspensionSpring;
		public WheelFrictionCurve forwardFriction, sidewaysFriction;
		/// <summary>What the engine's simulation would give; set by the host.</summary>
		public float rpm, forwardSlip, sidewaysSlip;

		// A ray down from the wheel over radius and suspension travel, against mesh colliders.
		public bool GetGroundHit(out WheelHit hit)
		{
			hit = new WheelHit();
			RaycastHit[] hits = Physics.RaycastAll(transform.position, -transform.up, radius + suspensionDistance);
			if (hits.Length == 0) return false;
			RaycastHit ground = hits.OrderBy(h => h.distance).First();
			hit = new WheelHit { collider = ground.collider, point = ground.point, normal = ground.normal, forwardSlip = forwardSlip, sidewaysSlip = sidewaysSlip };
			return true;
		}
		public bool isGrounded { get { WheelHit hit; return GetGroundHit(out hit); } }
	}

	public struct ContactPoint
	{
		public Vector3 point, normal;
	}

	/// <summary>Sent by the host or a test: the engine's collision messages are not generated.</summary>
	public class Collision
	{
		public ContactPoint[] contacts;
		public Vector3 relativeVelocity;
		public Rigidbody rigidbody;
	}
}
