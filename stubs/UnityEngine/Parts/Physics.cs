// Stand-in for UnityEngine.Physics: ray casts over the colliders, and trigger enter between overlapping colliders.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Physics
	{
		static List<KeyValuePair<Collider, Collider>> _touching = new List<KeyValuePair<Collider, Collider>>();

		static List<Collider> Live()
		{
			var list = new List<Collider>();
			foreach (var c in Object.FindObjectsOfType<Collider>())
				if (c != null && c.enabled && c.gameObject.activeInHierarchy) list.Add(c);
			return list;
		}

		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction) { return RaycastAll(origin, direction, float.PositiveInfinity); }

		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance)
		{
			var hits = new List<RaycastHit>();
			var ray = new Ray(origin, direction);
			foreach (var c in Live())
			{
				RaycastHit hit;
				if (c.Raycast(ray, out hit, maxDistance)) hits.Add(hit);
			}
			return hits.ToArray();
		}

		/// <summary>
		/// After each fixed step: every pair of colliders, at least one a trigger, that overlaps now and did not in the
		/// last step gets OnTriggerEnter on both objects' components, each with the other collider.
		/// </summary>
		internal static void Step()
		{
			var live = Live();
			var now = new List<KeyValuePair<Collider, Collider>>();
			var entered = new List<KeyValuePair<Collider, Collider>>();
			for (int i = 0; i < live.Count; i++)
				for (int j = i + 1; j < live.Count; j++)
				{
					Collider a = live[i], b = live[j];
					// No Rigidbody is needed on either object here, whereas Unity sends trigger
					// messages only when at least one of the pair has one.
					if (!(a.isTrigger || b.isTrigger) || a.gameObject == b.gameObject || !Overlap(a, b)) continue;
					var pair = new KeyValuePair<Collider, Collider>(a, b);
					now.Add(pair);
					if (!Contains(_touching, a, b)) entered.Add(pair);
				}
			_touching = now;
			// Only OnTriggerEnter goes out in this stub; Unity also sends OnTriggerStay and
			// OnTriggerExit.
			foreach (var pair in entered)
			{
				Send(pair.Key, pair.Value);
				Send(pair.Value, pair.Key);
			}
		}

		static void Send(Collider self, Collider other)
		{
			if (self == null || other == null) return;
			foreach (var c in self.gameObject.GetComponents<Component>())
				Engine.SendMessage(c, "OnTriggerEnter", other);
		}

		static bool Contains(List<KeyValuePair<Collider, Collider>> list, Collider a, Collider b)
		{
			foreach (var p in list)
				if ((ReferenceEquals(p.Key, a) && ReferenceEquals(p.Value, b)) || (ReferenceEquals(p.Key, b) && ReferenceEquals(p.Value, a))) return true;
			return false;
		}

		static bool Overlap(Collider a, Collider b)
		{
			var sa = a as SphereCollider;
			var sb = b as SphereCollider;
			if (sa != null && sb != null)
			{
				float r = sa.worldRadius + sb.worldRadius;
				var d = sa.worldCenter - sb.worldCenter;
				return Vector3.Dot(d, d) <= r * r;
			}
			if (sa != null || sb != null)
			{
				var s = sa ?? sb;
				var box = sa != null ? b : a;
				var d = box.ClosestPointOnBounds(s.worldCenter) - s.worldCenter;
				return Vector3.Dot(d, d) <= s.worldRadius * s.worldRadius;
			}
			Bounds ba = a.bounds, bb = b.bounds;
			Vector3 amin = ba.min, amax = ba.max, bmin = bb.min, bmax = bb.max;
			return amin.x <= bmax.x && bmin.x <= amax.x && amin.y <= bmax.y && bmin.y <= amax.y && amin.z <= bmax.z && bmin.z <= amax.z;
		}
	}
}
