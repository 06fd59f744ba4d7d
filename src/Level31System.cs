/*
 * Plays two one-off voice lines from Step. gameplay_humorous plays once elapsed time passes half
 * the round, and end_approaching plays once it passes roundTime/1.333f. A bool flag for each line
 * keeps it from repeating.
 */
using UnityEngine;
using Bombe;
using LANNEVAN.Sound;

public class Level31System:
    Disposable, IStepSystem, ISystem
{
    SystemManager _manager;

	public SndMan sounds;

    private bool _playedHumorous;
    private bool _endApproaching;

    // Need empty constructor to work with SystemManager
    public Level31System() {}

    public void Initialize(SystemManager manager)
    {
        _manager = manager;
        sounds = Camera.main.GetComponent<SndMan>();
    }

    public void Step()
    {
      // Both clock values are read fresh on every Step. With a 60 s round, this line fires on the
      // first Step after 30 s.
      if (!_playedHumorous && _manager.Get<GameClockSystem>(true).elapsedSeconds > _manager.Get<EndTimedGameSystem>(true).roundTime/2)
      {
          _playedHumorous = true;
          sounds.Play("gameplay_humorous");
      }

      // roundTime/1.333f is about 75 percent of the round, so a 60 s round crosses this threshold
      // just past 45 s.
      if (!_endApproaching && _manager.Get<GameClockSystem>(true).elapsedSeconds > _manager.Get<EndTimedGameSystem>(true).roundTime/1.333f)
      {
          _endApproaching = true;
          sounds.Play("end_approaching");
      }
    }

	#region Bombe.Disposable overrides
	/// <summary>
	/// Performs any dispose for this `Disposable`.
	/// </summary>
	public void Dispose()
	{
	}
	#endregion
}
