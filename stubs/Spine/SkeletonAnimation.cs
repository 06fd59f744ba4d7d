// Stands in for the Spine-Unity runtime: SkeletonRenderer, SkeletonAnimation (both the global name and Spine.Unity's,
// as the game's files use both) and BoneFollower. Nothing is drawn; SkeletonAnimation steps its AnimationState in its
// Update (on scaled time) while autoUpdate is on. Scene builders set animationName/loop (played on track 0 when the
// state is made) and name events with AddEvent; they add the global SkeletonAnimation.
using System;
using System.Collections.Generic;
using UnityEngine;

public class SkeletonRenderer : MonoBehaviour
{
	Spine.Skeleton _skeleton;

	public Spine.Skeleton skeleton
	{
		get
		{
			// A copy made by Instantiate that shares the original's skeleton gets its own, as its Awake would make it.
			if (_skeleton == null || !ReferenceEquals(_skeleton.owner, this)) _skeleton = new Spine.Skeleton { owner = this };
			return _skeleton;
		}
	}
}

namespace Spine.Unity
{
	public abstract class SkeletonAnimation : SkeletonRenderer
	{
		[Serializable]
		public class EventKey
		{
			public string animation;
			public float time;
			public string name;
		}

		public string animationName;
		public bool loop;
		public bool autoUpdate = true;
		public List<EventKey> events = new List<EventKey>();
		Spine.AnimationState _state;

		public Spine.AnimationState state
		{
			get
			{
				if (_state == null || !ReferenceEquals(_state.owner, this))
				{
					_state = new Spine.AnimationState(this);
					if (!string.IsNullOrEmpty(animationName)) _state.SetAnimation(0, animationName, loop);
				}
				return _state;
			}
		}

		// Host hook for scene builders: the event NAME fires TIME seconds into ANIMATION (each loop).
		public void AddEvent(string animation, float time, string name)
		{
			events.Add(new EventKey { animation = animation, time = time, name = name });
		}

		public virtual void Update(float deltaTime)
		{
			state.Update(deltaTime);
		}

		void Update()
		{
			if (autoUpdate) Update(Time.deltaTime);
		}
	}
}

public class SkeletonAnimation : Spine.Unity.SkeletonAnimation { }

public class BoneFollower : MonoBehaviour
{
	public SkeletonRenderer SkeletonRenderer;
	public Spine.Bone bone;
	public bool followBoneRotation;

	void LateUpdate()
	{
		if (SkeletonRenderer == null || bone == null) return;
		float x, y;
		bone.localToWorld(0, 0, out x, out y);
		transform.position = SkeletonRenderer.transform.position + new Vector3(x, y, 0);
	}
}
