/*
 * Keeps a player's saved totals across sessions, keyed by integer IDs that StringLookup gives for
 * level, item and destruct names. AddSession folds one finished Session in: play count rises by
 * one, rating bits are ORed, high score and wave count keep the maximum, and swipe, juggle,
 * destruct and combo counts are summed. The Get methods turn a name into its ID and read the
 * matching dictionary, returning 0 for unknown names and logging a warning for null or empty ones.
 * Clone copies each dictionary, so the copy can change without touching this one.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class GlobalSession
{
	public int playerID;
	public int lastLevel;
	public int lastLevelStarted;
	public string playerName = "NewPlayer";
	/// <summary>
	/// Keyed directly by the session's integer combo keys rather than by a StringLookup ID; the
	/// value is how often that combo occurred.
	/// </summary>
	public Dictionary<int, int> combos = new Dictionary<int, int>();
	public Dictionary<int, int> swipe = new Dictionary<int, int>();
	public Dictionary<int, int> juggle = new Dictionary<int, int>();
	public Dictionary<int, int> methodOfDestruct = new Dictionary<int, int>();
	
	public Dictionary<int, int> playCount = new Dictionary<int, int>();
	public Dictionary<int, int> waveCount = new Dictionary<int, int>();
	/// <summary>
	/// Bit mask per level, one bit for each of three rating categories (bits 0 to 2).
	/// </summary>
	public Dictionary<int, int> rating = new Dictionary<int, int>();
	public Dictionary<int, int> highScore = new Dictionary<int, int>();
	public Dictionary<int, int> achievementCollected = new Dictionary<int, int>();
	
	public void AddSession(Session session)
	{
		int id = GetLevelID(session.levelName);
		lastLevel = id;
		
		int currentPlayCount = 0;
		// A level seen for the first time starts at a play count of 1.
		if(playCount.TryGetValue(id, out currentPlayCount) == false)
		{
			playCount.Add(id, 1);
		}
		else
		{
			playCount[id] = currentPlayCount + 1;
		}
		
		int currentRating = 0;
		if (rating.TryGetValue(id, out currentRating) == false)
		{
			rating.Add(id, session.rating);
		}
		else
		{
			// Example: stored 0b101 and session 0b011 merge to 0b111, so a category once earned is
			// never lost.
			int newRating = 0;
			// Or ratings from each rating category
			for(int i = 0; i < 3; ++i)
			{
				bool current = (currentRating & (1 << i)) != 0;
				bool inSession = (session.rating & (1 << i)) != 0;
				
				if (current || inSession)
				{
					newRating |= (1 << i);
				}
			}
			
			this.rating[id] = newRating;
		}
		
		int currentHighScore = 0;
		if (highScore.TryGetValue(id, out currentHighScore) == false)
		{
			highScore.Add(id, session.score);
		}
		else
		{
			// Keeps the best score ever reached, so a worse session leaves the stored value alone.
			highScore[id] = Mathf.Max(session.score, currentHighScore);
		}
		
		int currentWaveCount = 0;
		if (waveCount.TryGetValue(id, out currentWaveCount) == false)
		{
			waveCount.Add(id, session.waves);
		}
		else
		{
			waveCount[id] = Mathf.Max(session.waves, currentWaveCount);
		}
		
		foreach(var kv in session.swipes)
		{
			// Names become IDs so counts from every session land on the same key and add up.
			int swipeID = GetItemID(kv.Key);
			int count;
			if (swipe.TryGetValue(swipeID, out count) == false)
			{
				swipe.Add(swipeID, kv.Value);
			}
			else
			{
				swipe[swipeID] = count + kv.Value;
			}
		}
		
		foreach(var kv in session.juggles)
		{
			int juggleID = GetItemID(kv.Key);
			int count;
			if (juggle.TryGetValue(juggleID, out count) == false)
			{
				juggle.Add(juggleID, kv.Value);
			}
			else
			{
				juggle[juggleID] = count + kv.Value;
			}
		}
		
		foreach(var kv in session.methodOfSwipe)
		{
			int destructID = GetDestructID(kv.Key);
			int count;
			if (methodOfDestruct.TryGetValue(destructID, out count) == false)
			{
				methodOfDestruct.Add(destructID, kv.Value);
			}
			else
			{
				methodOfDestruct[destructID] = count + kv.Value;
			}
		}
		
		// Combo keys are used as they are, with no name lookup.
		foreach(var kv in session.combos)
		{
			int count;
			if (combos.TryGetValue(kv.Key, out count) == false)
			{
				combos.Add(kv.Key, kv.Value);
			}
			else
			{
				combos[kv.Key] = count + kv.Value;
			}
		}
	}

	/// <summary>
	/// All ID and name helpers use the one StringLookup table, so level, item and destruct IDs
	/// share a single ID space.
	/// </summary>
	public int GetLevelID(string name)
	{
		return StringLookup.GetID(name);
	}
	
	public int GetItemID(string name)
	{
		return StringLookup.GetID(name);
	}
	
	public int GetDestructID(string name)
	{
		return StringLookup.GetID(name);
	}

	public string GetLevelName(int id)
	{
		return StringLookup.GetName(id);
	}
	
	public string GetItemName(int id)
	{
		return StringLookup.GetName(id);
	}
	
	public bool CollectedAchievementOrPowerup(string name)
	{
		int id = StringLookup.GetID(name);
		// An entry that exists with a value of 0 still counts as not collected.
		return achievementCollected.ContainsKey(id) && achievementCollected[id] > 0;
	}
	
	public int GetRating(string levelName)
	{
		if (string.IsNullOrEmpty(levelName))
		{
			Debug.LogWarning("Level name is empty or null! Returning 0 for play rating.");
		    return 0;
		}
		
		int id = GetLevelID(levelName);
		int ratingValue = rating.ContainsKey(id)? rating[id] : 0;
		int numRatings = 0;
		// Counts the set bits 0 to 2, so the result is 0 to 3; a mask of 0b110 returns 2.
		for(int i = 0; i < 3; ++i)
		{
			if ((ratingValue & (1 << i)) != 0)
			{
				numRatings++;
			}
		}
		return numRatings;
	}
	
	public bool HasRatingInSlot(string levelName, int slot)
	{
		int id = GetLevelID(levelName);
		int ratingValue = rating.ContainsKey(id) ? rating[id] : 0;
		// slot is a bit index into the stored mask; slot 1 tests the 0b010 bit.
		return (ratingValue & (1 << slot)) != 0;
	}

	public int GetPlayCount(string levelName)
	{
		if (string.IsNullOrEmpty(levelName))
		{
			Debug.LogWarning("Level name is empty or null! Returning 0 for play count.");
		    return 0;
		}
		
		int id = GetLevelID(levelName);
		return playCount.ContainsKey(id)? playCount[id] : 0;
	}
	
	public int GetWaveCount(string levelName)
	{
		if (string.IsNullOrEmpty(levelName))
		{
			Debug.LogWarning("Level name is empty or null! Returning 0 for wave count.");
		    return 0;
		}
		
		int id = GetLevelID(levelName);
		return waveCount.ContainsKey(id)? waveCount[id] : 0;
	}
	
	public int GetHighScore(string levelName)
	{
		if (string.IsNullOrEmpty(levelName))
		{
			Debug.LogWarning("Level name is empty or null! Returning 0 for play rating.");
		    return 0;
		}
		
		int id = GetLevelID(levelName);
		return highScore.ContainsKey(id)? highScore[id] : 0;
	}
	
	public int GetSwipeCount(string itemName)
	{
		if (string.IsNullOrEmpty(itemName))
		{
			Debug.LogWarning("Item name is empty or null! Returning 0 for swipe count.");
		    return 0;
		}
		
		int id = GetItemID(itemName);
		return swipe.ContainsKey(id)? swipe[id] : 0;
	}
	
	public int GetMethodOfDestructCount(string itemName)
	{
		if (string.IsNullOrEmpty(itemName))
		{
			Debug.LogWarning("Item name is empty or null! 0 for destruct count.");
		    return 0;
		}
		
		int id = GetItemID(itemName);
		return methodOfDestruct.ContainsKey(id)? methodOfDestruct[id] : 0;
	}
	
	public int GetJuggleCount(string itemName)
	{
		if (string.IsNullOrEmpty(itemName))
		{
			Debug.LogWarning("Level name is empty or null! Returning 0 for play rating.");
		    return 0;
		}
		
		// GetLevelID and GetItemID use the same lookup, so this yields the item's juggle ID.
		int id = GetLevelID(itemName);
		return juggle.ContainsKey(id)? juggle[id] : 0;
	}
	
	public GlobalSession Clone()
	{
		var clone = new GlobalSession
		{
			playerID = this.playerID,
			playerName = this.playerName,
			lastLevel = this.lastLevel,
			combos = this.CloneDict(this.combos),
			swipe = this.CloneDict(this.swipe),
			juggle = this.CloneDict(this.juggle),
			methodOfDestruct = this.CloneDict(this.methodOfDestruct),
			playCount = this.CloneDict(this.playCount),
			waveCount = this.CloneDict(this.waveCount),
			rating = this.CloneDict(this.rating),
			highScore = this.CloneDict(this.highScore),
			achievementCollected = this.CloneDict(this.achievementCollected)
		};
		
		return clone;
	}
	
	/// <summary>
	/// Copies entries one by one into a new dictionary; with int keys and values the copy shares
	/// nothing with the source.
	/// </summary>
	protected Dictionary<int, int> CloneDict(Dictionary<int, int> dict)
	{
		var d = new Dictionary<int, int>();
		foreach(var kv in dict)
		{
			d.Add(kv.Key, kv.Value);
		}
		return d;
	}
}
