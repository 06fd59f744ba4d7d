/*
 * Plays the one-off voice lines of the level that adds it. Step plays end_approaching once elapsed
 * time passes roundTime/1.333f. IsSwiped is connected to ProcessSwipesSystem's triggeredSwipe in
 * Initialize and plays gameplay_humorous once, on a kraang orb swipe. Dispose releases that
 * connection.
 */
using UnityEngine;
using Bombe;
using LANNEVAN.Sound;

public class Level32System
	: Disposable, IStepSystem, ISystem
{
	SystemManager _manager;

	public SndMan sounds;

    private bool _playedHumorous;
    private bool _endApproaching;

    /// <summary>
    /// Holds the triggeredSwipe connection from Initialize, so that Dispose can disconnect
    /// IsSwiped.
    /// </summary>
    Disposable _swipeConnection;

	// Need empty constructor to work with SystemManager
	public Level32System() {}

	public void Initialize(SystemManager manager)
	{
		_manager = manager;
		sounds = Camera.main.GetComponent<SndMan>();

        _swipeConnection = _manager.Get<ProcessSwipesSystem>(true).triggeredSwipe.Connect(IsSwiped);
    }

	public void Step()
	{
	    if (!_endApproaching && _manager.Get<GameClockSystem>(true).elapsedSeconds > _manager.Get<EndTimedGameSystem>(true).roundTime/1.333f)
	    {
            _endApproaching = true;
            sounds.Play("end_approaching");
	    }
    }

    void IsSwiped(Swipeable item)
    {
        // Both conditions are checked at the moment of the swipe. With a 90 s round, an orb swiped
        // at 40 s does nothing, while one swiped at 46 s plays the line and sets the flag.
        if (!_playedHumorous && item.type == SwipeType.KraangOrb && _manager.Get<GameClockSystem>(true).elapsedSeconds > _manager.Get<EndTimedGameSystem>(true).roundTime / 2)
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
        // Dispose can run before Initialize, which leaves the connection null, so the null check
        // is needed.
        if (_swipeConnection != null) _swipeConnection.Dispose();
	}
	#endregion
}
