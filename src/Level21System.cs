using UnityEngine;
using Bombe;
using LANNEVAN.Sound;

/// <summary>
/// Plays the humorous line on the first water balloon swipe and the end warning once, late in the
/// timed round.
/// </summary>
public class Level21System
	: Disposable, IStepSystem, ISystem
{
	SystemManager _manager;

	public SndMan sounds;

	/// <summary>
	/// One-shot flags, so each line plays at most once per round.
	/// </summary>
	private bool _playedHumorous;
	private bool _endApproaching;

	// This connection will properly disconnect when this object is disposed
	protected Disposable _swipeConnection;

	// Need empty constructor to work with SystemManager
	public Level21System() {}

	public void Initialize(SystemManager manager)
	{
		_manager = manager;
	    sounds = Camera.main.GetComponent<SndMan>();

	    // The returned connection is kept so Dispose can cut the link to triggeredSwipe.
	    _swipeConnection = _manager.Get<ProcessSwipesSystem>(true).triggeredSwipe.Connect(IsSwiped);
	}
	public void Step()
	{
	    // Dividing by 1.333 gives about 75% of the round: with a 60 s round, the line fires after
	    // about 45 s.
	    if (!_endApproaching && _manager.Get<GameClockSystem>(true).elapsedSeconds > _manager.Get<EndTimedGameSystem>(true).roundTime/1.333f)
	    {
            _endApproaching = true;
            sounds.Play("end_approaching");
	    }
	}

    void IsSwiped(Swipeable item)
    {
        // Matches the item id exactly; an item with any other id never triggers the line.
        if (!_playedHumorous && item.itemMeta.id == "waterBalloon")
        {
            _playedHumorous = true;
            sounds.Play("gameplay_humorous");
        }
    }

    #region Bombe.Disposable overrides
    /// <summary>
    /// Performs any dispose for this `Disposable`.
    /// </summary>
    public void Dispose()
	{
		// If you use Bombe Connections, dispose them
		if( _swipeConnection != null ) _swipeConnection.Dispose();
	}
	#endregion
}
