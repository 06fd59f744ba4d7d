// Stand-in helper for the Unity engine: small vector arithmetic used by Camera and the colliders.
using System;

namespace UnityEngine
{
	internal static class VectorMath
	{
		public static Vector3 Add(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 Sub(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 Mul(Vector3 a, float s) { return new Vector3(a.x * s, a.y * s, a.z * s); }
		public static float Dot(Vector3 a, Vector3 b) { return a.x * b.x + a.y * b.y + a.z * b.z; }
		public static float Length(Vector3 a) { return (float)Math.Sqrt(Dot(a, a)); }
		public static Vector3 Normalize(Vector3 a) { float l = Length(a); return l > 1e-6f ? Mul(a, 1f / l) : new Vector3(0, 0, 0); }
		public static float Get(Vector3 v, int axis) { return axis == 0 ? v.x : axis == 1 ? v.y : v.z; }
		public static Vector3 Min(Bounds b) { return Sub(b.center, b.extents); }
		public static Vector3 Max(Bounds b) { return Add(b.center, b.extents); }
		public static Bounds MakeBounds(Vector3 min, Vector3 max) { return new Bounds(Mul(Add(min, max), 0.5f), Sub(max, min)); }
		public static Vector3 Clamp(Vector3 p, Vector3 min, Vector3 max)
		{
			return new Vector3(Math.Min(Math.Max(p.x, min.x), max.x), Math.Min(Math.Max(p.y, min.y), max.y), Math.Min(Math.Max(p.z, min.z), max.z));
		}
	}
}
