// Stand-in for UnityEngine.AudioClip, AudioSource and AudioListener: no sound; a playing source prints its clip and runs for the clip's length.
namespace UnityEngine
{
	public sealed class AudioClip : Object
	{
		float _length = 1f;

		AudioClip() { }

		/// <summary>Host: a blank clip of the given length in seconds.</summary>
		public AudioClip(string name, float length) { this.name = name; _length = length; }

		public float length { get { return _length; } }
	}

	public sealed class AudioListener : Behaviour
	{
		public static float volume = 1f;
	}

	/// <summary>
	/// Play prints "[sound] NAME" and plays for the clip's length (forever when looping) on real (unscaled) time times
	/// pitch, so it plays on while timeScale is 0; Pause holds it.
	/// </summary>
	public sealed class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public bool mute;
		public bool playOnAwake = true;
		public float volume = 1f;
		public float pitch = 1f;
		public float time;
		bool _playing, _paused;

		public bool isPlaying { get { return _playing && !_paused; } }

		public void Play()
		{
			// A restart at time 0 (as when enabling a playOnAwake source and then calling Play) is one start.
			bool again = _playing && !_paused && time == 0;
			time = 0;
			_paused = false;
			_playing = clip != null;
			if (_playing && !again) Engine.Print("[sound] " + clip.name);
		}

		public void Stop() { _playing = _paused = false; time = 0; }
		public void Pause() { _paused = true; }
		public void UnPause() { _paused = false; }

		void OnEnable()
		{
			if (playOnAwake && clip != null) Play();
		}

		void OnDisable() { Stop(); }

		void Update()
		{
			if (!_playing || _paused) return;
			if (clip == null) { Stop(); return; }
			time += Time.unscaledDeltaTime * System.Math.Abs(pitch);
			if (time < clip.length) return;
			if (loop && clip.length > 0) time %= clip.length;
			else Stop();
		}
	}
}
