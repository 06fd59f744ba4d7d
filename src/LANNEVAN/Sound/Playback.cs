using Bombe;

namespace LANNEVAN.Sound {
	/// <summary>
	/// A sound as it plays
	/// </summary>
	public interface Playback : Disposable {
	/// <summary>
	/// The sound this Playback plays
	/// </summary>
	/// <value>
	/// The sound.
	/// </value>
		Sound sound { get; }
	/// <summary>
	/// Volume animated float for this playback
	/// </summary>
	/// <value>
	/// The volume.
	/// </value>
		AnimatedFloat volume { get; }
	/// <summary>
	/// If this playback is paused
	/// </summary>
	/// <value>
	/// The paused.
	/// </value>
		Value<bool> paused { get; }
	/// <summary>
	/// completion
	/// </summary>
	/// <value>
	/// The complete.
	/// </value>
		Value<bool> complete { get; }
		/// <summary>
		/// Don't pause on global sound pause calls (i.e. this one is important)
		/// </summary>
		/// <returns>
		/// The on pause.
		/// </returns>
		Playback DontPauseOnGamePause();
	}
}
