/*
 * Adds float and Vector3 range draws to System.Random, each computed as min plus a factor in [0,1)
 * times the span.
 */
using UnityEngine;
using System;

namespace LANNEVAN.Util{
	public static class RandomExtensions{

		public static Vector3 NextVector3Range( this System.Random rand, Vector3 min, Vector3 max ){
			Vector3 diff = max - min;
			// Per axis; e.g. min 2, max 6, factor 0.5 gives 4.
			diff.x = min.x + rand.NextFloat() * diff.x;
			diff.y = min.y + rand.NextFloat() * diff.y;
			diff.z = min.z + rand.NextFloat() * diff.z;

			return diff;
		}

		public static float Next( this System.Random rand, float min, float max ){
			float diff = max - min;
			return min + rand.NextFloat() * diff;
		}

		public static float NextFloat(this System.Random rand){
			return ( float )rand.NextDouble();
		}
	}
}
