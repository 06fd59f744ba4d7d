/// <summary>
/// Achievement conditions that read the latest Session and the saved GlobalSession and decide
/// whether an achievement unlocks. Two combinators nest other tests, one needing all of them and
/// the other a given number. The rest compare summed saved counts, saved ratings or the last
/// level's name against a threshold.
/// </summary>
public interface IAchievementTest
{
	bool Unlocked(Session lastSession, GlobalSession currentSave);
}


public class CombinedAchievementTest : IAchievementTest
{
	protected IAchievementTest[] _tests;
	
	public CombinedAchievementTest(params IAchievementTest[] tests)
	{
		_tests = tests;
	}
	
	public bool Unlocked(Session lastSession, GlobalSession currentSave)
	{
		// Stops at the first failing test; an empty list unlocks.
		for (int i = 0; i < _tests.Length; ++i)
		{
			if (_tests[i].Unlocked(lastSession, currentSave) == false)
			{
				return false;
			}
		}
		return true;
	}
}


public class CombinedAtLeast : IAchievementTest
{
	protected IAchievementTest[] _tests;
	protected int _numNeeded;
	
	public CombinedAtLeast(int numNeeded, params IAchievementTest[] tests)
	{
		_tests = tests;
		_numNeeded = numNeeded;
	}
	
	public bool Unlocked(Session lastSession, GlobalSession currentSave)
	{
		int numSuccess = 0;
		// Runs every test with no early exit; with numNeeded 2 and two of three tests passing,
		// numSuccess is 2 and it unlocks, while numNeeded 0 always unlocks.
		for(int i = 0; i < _tests.Length; ++i)
		{
			if (_tests[i].Unlocked(lastSession, currentSave))
			{
				numSuccess++;
			}
		}
		return numSuccess >= _numNeeded;
	}
}


public class DestructMethodAtLeast : IAchievementTest
{
	private string[] _items;
	private int _numItems;
	
	public DestructMethodAtLeast(int numItems, params string[] items)
	{
		_numItems = numItems;
		_items = items;
	}
	
	public bool Unlocked(Session lastSession, GlobalSession currentSave)
	{
		int total = 0;
		for(int i = 0; i < _items.Length; ++i)
		{
			// Counts are summed over all items, so 3 for one and 2 for another meet a target of 5.
			total += currentSave.GetMethodOfDestructCount(_items[i]);
		}
		
		return total >= _numItems;
	}
}


public class ItemJuggledAtLeast : IAchievementTest
{
	protected int _amount;
	protected string[] _items;
	
	public ItemJuggledAtLeast(int amount, params string[] items)
	{
		_amount = amount;
		_items = items;
	}
	
	public bool Unlocked(Session lastSession, GlobalSession currentSave)
	{
		int total = 0;
		for(int i = 0; i < _items.Length; ++i)
		{
			// Saved juggle totals, summed across every listed item.
			total += currentSave.GetJuggleCount(_items[i]);
		}
		
		return total >= _amount;
	}
}


public class LastPlayedLevelIs : IAchievementTest
{
	private string _name;
	
	public LastPlayedLevelIs(string name)
	{
		_name = name;
	}
	
	public bool Unlocked(Session lastSession, GlobalSession currentSave)
	{
		// Only the level of the last session counts, not the saved history.
		return lastSession.levelName == _name;
	}
}


public class RatingAtLeast : IAchievementTest
{
	protected int _rating;
	protected string[] _levels;
	
	public RatingAtLeast(int rating, params string[] levels)
	{
		_rating = rating;
		_levels = levels;
	}
	
	public bool Unlocked(Session lastSession, GlobalSession currentSave)
	{
		// Every listed level must reach the rating; GetRating gives the number of earned category
		// bits, 0 to 3.
		for(int i = 0; i < _levels.Length; ++i)
		{
			if (currentSave.GetRating(_levels[i]) < _rating)
			{
				return false;
			}
		}
		
		return true;
	}
}
