/*
 * Plays two one-off voice lines during a timed round. The clip keyed "gameplay_humorous" plays
 * once elapsed time passes half the round, and "end_approaching" plays once it passes
 * roundTime/1.333f. Each line has its own bool flag, so it plays at most once.
 */
using UnityEngine;
using Bombe;
using LANNEVAN.Sound;

public class Level11System
	: Disposable, IStepSystem, ISystem
{
	SystemManager _manager;

	public SndMan sounds;

    private bool _playedHumorous;
    private bool _endApproaching;

	// Need empty constructor to work with SystemManager
	public Level11System() {}

	public void Initialize(SystemManager manager)
	{
		_manager = manager;
        sounds = Camera.main.GetComponent<SndMan>();
    }
	public void Step()
	{
		if (!_playedHumorous && _manager.Get<GameClockSystem>(true).elapsedSeconds > _manager.Get<EndTimedGameSystem>(true).roundTime/2)
        {
            _playedHumorous = true;
            sounds.Play("gameplay_humorous");
        }

        // Dividing by 1.333f puts this threshold near three quarters of the round: a 60 s round
        // gives about 45.01 s. The strict > makes the line fire on the first Step after that
        // point.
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
