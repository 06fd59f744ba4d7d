/*
 * Copies per-step game events into the current Session while one is active. Each step reads this
 * loop's swipes, the clock, the score, the combo total, hazard hits and wave starts from optional
 * systems, skipping any that are absent. StartSession creates a new Session and records the level
 * as last started in the global SessionSystem. EndSession saves the session there when that system
 * exists, then drops it. The swipe system clears swipesTriggered at end of loop, so this Step must
 * run after swipes are processed in the same loop.
 */
using Bombe;
using System;
using UnityEngine;

public class SessionTrackingSystem : Disposable, IStepSystem, ISystem
{
	protected ProcessJuggleSystem _juggleSystem;
	protected ProcessSwipesSystem _swipeSystem;
	protected SpawnWaveSystem _waves;
	protected GameClockSystem _clock;
	protected ProcessScoreSystem _scoreSystem;
	protected ProcessComboSystem _combos;
	protected ProcessIncomingHazardSystem _hazard;
	
	public Session session { get; protected set; }
	

	public void Initialize (SystemManager manager)
	{
		// Every lookup is optional, which is why each source is null-checked in Step.
		_juggleSystem = manager.Get<ProcessJuggleSystem>(false);
		_clock = manager.Get<GameClockSystem>(false);
		_swipeSystem = manager.Get<ProcessSwipesSystem>(false);
		_combos = manager.Get<ProcessComboSystem>(false);
		_scoreSystem = manager.Get<ProcessScoreSystem>(false);
		_hazard = manager.Get<ProcessIncomingHazardSystem>(false);
		_waves = manager.Get<SpawnWaveSystem>(false);
	}
	
	public void Step()
	{
		//Don't bother if there's no session
		if (session == null)
		{
			return;
		}
		
		if (_swipeSystem != null)
		{
			if (_swipeSystem.swipesTriggered.Count > 0)
			{
				int counter = _swipeSystem.swipesTriggered.Count;
				
				//Do swipes
				while (counter-- > 0)
				{
					// Swipes are read newest first, and items without itemMeta are skipped. A
					// juggle swipe is logged both as a juggle and as a swipe.
					var item = _swipeSystem.swipesTriggered[counter];
				
					if (item.itemMeta != null)
					{
						if (item.type.Equals(SwipeType.Juggle))
						{
							//juggle
							session.AddJuggle(item.itemMeta.id);
						}
						session.AddSwipe(item.itemMeta.id, item.triggeredBy);
					}
				}
			}
		}
		
		
		//Add Time
		if (_clock != null)
		{
			// Time and score are overwritten each step rather than added up.
			session.time = _clock.elapsedSeconds;
		}
		
		//Add Score
		if (_scoreSystem != null)
		{
			session.score = _scoreSystem.score;
		}
		
		//Add Combos
		if (_combos != null && _combos.comboTotal > 0)
		{
			// Logs comboTotal + 1 on every step where comboTotal is positive; a total of 3 logs 4.
			session.AddCombo(_combos.comboTotal + 1);
		}
		
		//Add Hazard hits
		if (_hazard != null)
		{
			if (_hazard.hits.Count > 0)
			{
				int counter = _hazard.hits.Count;
				while (counter-- > 0)
				{
					var item = _hazard.hits[counter];
					// A hazard hit is logged only when the object carries a Swipeable with
					// itemMeta.
					if (item.GetComponent<Swipeable>() != null)
					{
						var s = item.GetComponent<Swipeable>();
						if (s.itemMeta != null)
						{
							session.AddHit(s.itemMeta.id);
						}
					}
				}
			}
		}
		
		//Add wave progress
		if (_waves != null && _waves.newWaveStarted)
		{
			// Adds one wave for each step on which newWaveStarted is set.
			session.waves ++;
		}
	}
	
	public void Dispose()
	{
		_juggleSystem = null;
		_swipeSystem = null;
		_clock = null;
		_scoreSystem = null;
		_combos = null;
	}
	
	public void AddRatingCriteria(ISessionTest criteria)
	{
		// Only valid between StartSession and EndSession, since session is null outside them.
		session.AddRatingCriteria(criteria);
	}
	
	/// <summary>
	/// Starts the session.
	/// </summary>
	/// <param name="levelID">Level identifier.</param>
	public void StartSession(string levelID)
	{
		Debug.Log("Starting session: " + levelID);
		session = new Session();
		session.levelName = levelID;
		
		// The global SessionSystem is required here but optional in EndSession.
		SessionSystem system = GlobalSystems.Get<SessionSystem>(true);
		//Update the last level started saved in session
		system.saved.lastLevelStarted = StringLookup.GetID(levelID);
	}
	
	public void EndSession()
	{
		if (session != null)
		{
			SessionSystem system = GlobalSystems.Get<SessionSystem>(false);
			if (system == null)
			{
				UnityEngine.Debug.LogWarning("No GlobalSystem<SessionSystem> found.");
			}
			else
			{	
				system.SaveSession(session);
			}
		}
		// The session is dropped even when no SessionSystem exists to save it.
		session = null;
	}
}
