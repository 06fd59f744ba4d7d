// Stands in for the RenroLia.Splines plug-in's Spline: a chain of cubic Bezier curves through control points in the
// object's local space (the scene builder sets `points`: 3 per curve plus 1, curve i running from points[3i] to
// points[3i+3]); points come back in world space.
using UnityEngine;

namespace RenroLia.Splines
{
	public class Spline : MonoBehaviour
	{
		public Vector3[] points = new Vector3[0];

		public int curveCount { get { return points.Length < 4 ? 0 : (points.Length - 1) / 3; } }

		// Measured along 20 straight pieces a curve.
		public float length
		{
			get
			{
				float sum = 0;
				int steps = curveCount * 20;
				var last = GetPoint(0);
				for (int i = 1; i <= steps; i++)
				{
					var p = GetPoint(i / (float)steps);
					sum += Vector3.Distance(last, p);
					last = p;
				}
				return sum;
			}
		}

		// The end point of curve index - 1 (0 is the start, curveCount the end).
		public Vector3 GetPointAtIndex(int index)
		{
			return transform.TransformPoint(points[index * 3]);
		}

		// t from 0 to 1 along the whole chain, each curve an equal share.
		public Vector3 GetPoint(float t)
		{
			int i;
			if (t >= 1) { t = 1; i = points.Length - 4; }
			else
			{
				t = Mathf.Clamp01(t) * curveCount;
				i = (int)t;
				t -= i;
				i *= 3;
			}
			float u = 1 - t;
			var p = u * u * u * points[i] + 3 * u * u * t * points[i + 1] + 3 * u * t * t * points[i + 2] + t * t * t * points[i + 3];
			return transform.TransformPoint(p);
		}
	}
}
