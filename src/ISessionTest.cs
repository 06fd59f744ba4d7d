/*
 * Session tests decide from one finished Session whether a goal was met, and several classes also
 * implement IAchievementTest, reading either that last session or the saved GlobalSession totals.
 * AtLeast thresholds are inclusive and LessThan thresholds are strict. Counts over several names
 * or keys are summed before the comparison.
 */
using UnityEngine;

public interface ISessionTest
{
	bool MetCriteria(Session session);
}


public class AlwaysFalse : ISessionTest
{
	public bool MetCriteria(Session session)
	{
		return false;
	}
}


public class GotComboOfAtLeast : IAchievementTest, ISessionTest
{
	protected int _value;
	protected int _numCombos;
	
	public GotComboOfAtLeast(int value, int numCombos)
	{
		_value = value;
		_numCombos = numCombos;
	}
	
	public bool MetCriteria(Session session)
	{
		int numCombos = 0;
		// Sums occurrences of every combo key at or above _value; with value 3, numCombos 2 and
		// combos {2:4, 3:1, 5:1}, the total is 2 and it passes.
		foreach(var kv in session.combos)
		{
			if (kv.Key >= _value)
			{
				numCombos += kv.Value;
			}
		}
		return numCombos >= _numCombos;
	}
	
	/// <summary>
	/// Same count over the saved combo totals, which AddSession sums across sessions.
	/// </summary>
	public bool Unlocked(Session lastSession, GlobalSession currentSave)
	{
		int numCombos = 0;
		foreach(var kv in currentSave.combos)
		{
			if (kv.Key >= _value)
			{
				numCombos += kv.Value;
			}
		}
		return numCombos >= _numCombos;
	}
}

public class HitCountLessThan : ISessionTest
{
	protected int _value;
	
	public HitCountLessThan(int value)
	{
		_value = value;
	}
	
	public bool MetCriteria(Session session)
	{
		return session.numHits < _value;
	}
}


public class IncorrectGuessesLessThan : ISessionTest
{
	protected int _value;
	
	public IncorrectGuessesLessThan(int value)
	{
		_value = value;
	}
	
	public bool MetCriteria(Session session)
	{
		return session.incorrectGuesses < _value;
	}
}


public class ItemsSwipedAtLeast : IAchievementTest, ISessionTest
{
	protected int _amount;
	protected bool _singleSession;
	protected string[] _items;
	/// <summary>
	/// Holds a level name compared with lastSession.levelName, and only matters in single-session
	/// mode.
	/// </summary>
	protected string _levelID;
	
	public ItemsSwipedAtLeast(int amount, bool inSingleSession, params string[] items)
	{
		_amount = amount;
		_items = items;
		_singleSession = inSingleSession;
	}
	
	/// <summary>
	/// Returns this so it can be chained onto the constructor.
	/// </summary>
	public ItemsSwipedAtLeast SetTargetLevel(string level){
		_levelID = level;
		return this;
	}
	
	public bool MetCriteria(Session session)
	{
		// Always reads the given session, whatever _singleSession says.
		int total = 0;
		for(int i = 0; i < _items.Length; ++i)
		{
			total += session.GetSwipeCount(_items[i]);
		}
		
		return total >= _amount;
	}
	
	public bool Unlocked(Session lastSession, GlobalSession currentSave)
	{
		int total = 0;
		if (_singleSession)
		{
			// A null or empty target level skips the level check.
			if(!string.IsNullOrEmpty(_levelID) && lastSession.levelName != _levelID )
			{
				Debug.Log("Last session doesn't match level: " + _levelID);
				return false;
			}
		}
		
		for(int i = 0; i < _items.Length; ++i)
		{
			if (_singleSession)
			{
				total += lastSession.GetSwipeCount(_items[i]);
			}
			else
			{
				// Cumulative mode reads the saved swipe totals instead of the last session.
				total += currentSave.GetSwipeCount(_items[i]);
			}
		}
		
		return total >= _amount;
	}
}

public class ItemsSwipedByTriggerAtLeast : ISessionTest
{
	protected int _amount;
	protected bool _singleSession;
	protected string[] _triggeredBy;
	
	public ItemsSwipedByTriggerAtLeast(int amount, bool inSingleSession, params string[] triggeredBy)
	{
		_amount = amount;
		_singleSession = inSingleSession;
		_triggeredBy = triggeredBy;
	}
	
	public bool MetCriteria(Session session)
	{
		int total = 0;
		
		for(int i = 0; i < _triggeredBy.Length; ++i)
		{
			// A trigger missing from methodOfSwipe adds nothing and is only logged.
			if(session.methodOfSwipe.ContainsKey(_triggeredBy[i]))
			{
				total += session.methodOfSwipe[_triggeredBy[i]];
			}
			else
			{
				Debug.Log("Session methodOfSwipe DOES NOT CONTAIN KEY : " + _triggeredBy[i]);
			}
		}
		
		Debug.Log(string.Empty + total + " items swiped triggered by : " + _triggeredBy[0].ToString() );
		
		return total >= _amount;
	}

	
	/// <summary>
	/// Unlike MetCriteria, this sums swipe counts looked up under the trigger names, not
	/// methodOfSwipe entries.
	/// </summary>
	public bool Unlocked(Session lastSession, GlobalSession currentSave)
	{
		int total = 0;
		for(int i = 0; i < _triggeredBy.Length; ++i)
		{
			if (_singleSession)
			{
				total += lastSession.GetSwipeCount(_triggeredBy[i]);
			}
			else
			{
				total += currentSave.GetSwipeCount(_triggeredBy[i]);
			}
		}
		
		return total >= _amount;
	}
}

public class PlayCountAtLeast : IAchievementTest, ISessionTest
{
	protected int _value;
	protected string _levelName;
	
	public PlayCountAtLeast(int value, string levelName = null)
	{
		_value = value;
		_levelName = levelName;
	}
	
	public bool MetCriteria(Session session)
	{
		// The play count comes from SessionSystem for the session's level, not from the Session
		// itself.
		return GlobalSystems.Get<SessionSystem>().PlayCount(session.levelName) >= _value;
	}
	
	public bool Unlocked(Session lastSession, GlobalSession currentSave)
	{
		// With no level name GetPlayCount logs a warning and returns 0, so only a _value of 0 or
		// less passes.
		return currentSave.GetPlayCount(_levelName) >= _value;
	}
}


public class PuzzlesSolvedFirstTryAtLeast : ISessionTest
{
	protected int _value;
	
	public PuzzlesSolvedFirstTryAtLeast(int value)
	{
		_value = value;
	}
	
	public bool MetCriteria(Session session)
	{
		// Waves minus incorrect guesses: 10 waves and 3 wrong guesses give 7.
		var puzzlesSolvedFirstTry = session.waves - session.incorrectGuesses;
		return puzzlesSolvedFirstTry >= _value;
	}
}


public class ScoreAtLeast : IAchievementTest, ISessionTest
{
	protected int _value;
	protected string _levelName;
	protected bool _adventureOnly;
	
	public ScoreAtLeast(int value, string levelName = null, bool adventureOnly = false)
	{
		_value = value;
		_levelName = levelName;
		_adventureOnly = adventureOnly;
	}
	
	public bool MetCriteria(Session session)
	{
		return session.score >= _value;
	}
	
	public bool Unlocked(Session lastSession, GlobalSession currentSave)
	{
		// Adventure-only tests fail whenever DojoSystem's isDojo._ is true.
		if (_adventureOnly
			&& GlobalSystems.Get<DojoSystem>().isDojo._)
		{
			return false;
		}
		
		// With no level name the last session's score is checked; with one, the saved high score
		// for that level.
		if (string.IsNullOrEmpty(_levelName))
		{
			return MetCriteria(lastSession);
		}
		else
		{
			return currentSave.GetHighScore(_levelName) >= _value;
		}
	}
}
