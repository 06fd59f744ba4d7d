// Stand-in for UnityEngine.ParticleSystem (+EmissionModule) and ParticleSystemRenderer: no particles, only the play state and its timing.
namespace UnityEngine
{
	/// <summary>
	/// Plays on enable when playOnAwake; a playing system's time advances with scaled time and, unless it loops, it
	/// stops after duration seconds. Simulate moves the time and leaves it paused.
	/// </summary>
	public sealed class ParticleSystem : Component
	{
		public struct EmissionModule
		{
			internal ParticleSystem system;
			public bool enabled { get { return system._emitting; } set { system._emitting = value; } }
		}

		public bool loop = true;
		public bool playOnAwake = true;
		public float duration = 5f;
		public Color startColor = new Color(1, 1, 1, 1);
		public float time;
		bool _playing, _paused, _emitting = true;

		public EmissionModule emission { get { return new EmissionModule { system = this }; } }
		public bool isPlaying { get { return _playing && !_paused; } }
		public bool isPaused { get { return _paused; } }
		public bool isStopped { get { return !_playing && !_paused; } }
		public bool IsAlive() { return _playing || _paused; }

		public void Play() { Play(true); }

		public void Play(bool withChildren)
		{
			foreach (var ps in Family(withChildren))
			{
				if (ps.isStopped) ps.time = 0;
				ps._playing = true;
				ps._paused = false;
			}
		}

		public void Stop() { Stop(true); }
		public void Stop(bool withChildren) { foreach (var ps in Family(withChildren)) { ps._playing = ps._paused = false; ps.time = 0; } }
		public void Pause() { Pause(true); }
		public void Pause(bool withChildren) { foreach (var ps in Family(withChildren)) if (ps._playing) ps._paused = true; }

		public void Simulate(float t, bool withChildren, bool restart)
		{
			foreach (var ps in Family(withChildren))
			{
				if (restart) ps.time = 0;
				ps.time += t;
				ps._playing = ps._paused = true;
			}
		}

		ParticleSystem[] Family(bool withChildren)
		{
			return withChildren ? GetComponentsInChildren<ParticleSystem>() : new[] { this };
		}

		void OnEnable()
		{
			if (playOnAwake) Play(false);
		}

		void Update()
		{
			if (!isPlaying) return;
			time += Time.deltaTime;
			if (!loop && time >= duration) Stop(false);
		}
	}

	public sealed class ParticleSystemRenderer : Renderer { }
}
