// Stands in for the Spine runtime (spine-csharp, 2.x era): Skeleton, Bone, and the ExposedList and AtlasPage types that
// src/Spine names. With no skeleton data, a skeleton holds the bones asked for, each at the spot the builder gives it.
using System;
using System.Collections.Generic;

namespace Spine
{
	[Serializable]
	public class Skeleton
	{
		internal SkeletonRenderer owner;
		public bool FlipX;
		public List<Bone> bones = new List<Bone>();

		// Every bone the game names exists in the real data, so a missing one is added at the skeleton's origin.
		public Bone FindBone(string boneName)
		{
			var bone = bones.Find(b => b.name == boneName);
			if (bone == null) bones.Add(bone = new Bone { name = boneName });
			return bone;
		}
	}

	[Serializable]
	public class Bone
	{
		public string name;
		// The bone's place in the skeleton's space (set by a scene builder; 0, 0 by default).
		public float x, y;

		public void localToWorld(float localX, float localY, out float worldX, out float worldY)
		{
			worldX = x + localX;
			worldY = y + localY;
		}
	}

	public class ExposedList<T> : List<T> { }

	public class AtlasPage { }
}
