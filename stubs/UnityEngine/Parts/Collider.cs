// Stand-in for UnityEngine.Collider, BoxCollider, SphereCollider, RaycastHit and Rigidbody: shapes from the transform, ray tests; no dynamics.
using System;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool isTrigger;
		public bool enabled = true;

		/// <summary>The world axis-aligned box around the shape.</summary>
		public virtual Bounds bounds { get { return new Bounds(transform.position, new Vector3(0, 0, 0)); } }

		public Vector3 ClosestPointOnBounds(Vector3 position)
		{
			var b = bounds;
			return Vector3.Min(Vector3.Max(position, b.min), b.max);
		}

		/// <summary>Hits only where the ray enters the shape within maxDistance (a ray that starts inside does not hit).</summary>
		public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = new RaycastHit();
			float distance;
			Vector3 normal, dir = Vector3.Normalize(ray.direction);
			if (!enabled || !Intersect(ray.origin, dir, out distance, out normal) || distance > maxDistance) return false;
			hitInfo.point = ray.origin + dir * distance;
			hitInfo.normal = normal;
			hitInfo.distance = distance;
			hitInfo.collider = this;
			return true;
		}

		/// <summary>
		/// A Collider that is not a BoxCollider or SphereCollider gets the zero-size box of its
		/// base bounds here, so a ray hits it only by passing exactly through its position; Unity
		/// tests the collider's actual shape.
		/// </summary>
		internal virtual bool Intersect(Vector3 origin, Vector3 dir, out float distance, out Vector3 normal)
		{
			var b = bounds;
			return BoxHit(origin, dir, b.min, b.max, out distance, out normal);
		}

		// Slab test of a ray against an axis-aligned box; the ray must start outside.
		internal static bool BoxHit(Vector3 o, Vector3 d, Vector3 min, Vector3 max, out float distance, out Vector3 normal)
		{
			float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
			int axis = -1;
			float sign = 0;
			for (int i = 0; i < 3; i++)
			{
				float oi = o[i], di = d[i], lo = min[i], hi = max[i];
				if (Math.Abs(di) < 1e-9f)
				{
					if (oi < lo || oi > hi) { distance = 0; normal = new Vector3(0, 0, 0); return false; }
					continue;
				}
				float t1 = (lo - oi) / di, t2 = (hi - oi) / di;
				float s = -1;
				if (t1 > t2) { var t = t1; t1 = t2; t2 = t; s = 1; }
				if (t1 > tmin) { tmin = t1; axis = i; sign = s; }
				if (t2 < tmax) tmax = t2;
			}
			distance = tmin;
			normal = new Vector3(axis == 0 ? sign : 0, axis == 1 ? sign : 0, axis == 2 ? sign : 0);
			return axis >= 0 && tmin >= 0 && tmin <= tmax;
		}

		// Length of a local axis in world units.
		internal float AxisScale(Vector3 localAxis)
		{
			return (transform.TransformPoint(localAxis) - transform.TransformPoint(new Vector3(0, 0, 0))).magnitude;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = new Vector3(1, 1, 1);

		public override Bounds bounds
		{
			get
			{
				var min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
				var max = new Vector3(float.MinValue, float.MinValue, float.MinValue);
				for (int i = 0; i < 8; i++)
				{
					var c = new Vector3(center.x + ((i & 1) == 0 ? -0.5f : 0.5f) * size.x, center.y + ((i & 2) == 0 ? -0.5f : 0.5f) * size.y, center.z + ((i & 4) == 0 ? -0.5f : 0.5f) * size.z);
					var w = transform.TransformPoint(c);
					min = Vector3.Min(min, w);
					max = Vector3.Max(max, w);
				}
				return new Bounds((min + max) * 0.5f, max - min);
			}
		}

		// The test runs in local space, so a turned or scaled box is exact.
		internal override bool Intersect(Vector3 origin, Vector3 dir, out float distance, out Vector3 normal)
		{
			var lo = transform.InverseTransformPoint(origin);
			var ld = transform.InverseTransformPoint(origin + dir) - lo;
			var half = size * 0.5f;
			Vector3 n;
			if (!BoxHit(lo, ld, center - half, center + half, out distance, out n)) { normal = n; return false; }
			normal = Vector3.Normalize(transform.TransformPoint(center + n) - transform.TransformPoint(center));
			return true;
		}
	}

	public class SphereCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;

		internal Vector3 worldCenter { get { return transform.TransformPoint(center); } }
		internal float worldRadius { get { return radius * Math.Max(AxisScale(new Vector3(1, 0, 0)), Math.Max(AxisScale(new Vector3(0, 1, 0)), AxisScale(new Vector3(0, 0, 1)))); } }

		public override Bounds bounds
		{
			get { float r = worldRadius * 2f; return new Bounds(worldCenter, new Vector3(r, r, r)); }
		}

		internal override bool Intersect(Vector3 origin, Vector3 dir, out float distance, out Vector3 normal)
		{
			var oc = origin - worldCenter;
			float r = worldRadius, b = Vector3.Dot(oc, dir), c = Vector3.Dot(oc, oc) - r * r;
			float disc = b * b - c;
			distance = 0;
			normal = new Vector3(0, 0, 0);
			if (c < 0 || disc < 0) return false;
			distance = -b - (float)Math.Sqrt(disc);
			if (distance < 0) return false;
			normal = Vector3.Normalize(oc + dir * distance);
			return true;
		}
	}

	public struct RaycastHit
	{
		public Collider collider;
		public Vector3 point;
		public Vector3 normal;
		public float distance;
	}

	/// <summary>Holds the body settings the code sets; nothing moves it.</summary>
	public class Rigidbody : Component
	{
		public bool isKinematic;
		public bool useGravity = true;
		public int solverIterationCount = 6;
	}
}
