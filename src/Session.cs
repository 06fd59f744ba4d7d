/*
 * Accumulates the statistics of one play session: per-id counts of swipes, juggles and hits, combo
 * sizes, how swipes were triggered, and an ordered log of destroyed items. Game code calls the Add
 * methods as events happen. Readers use the count getters, OutputInfo for a text dump, and rating,
 * which runs the ISessionTest criteria registered through AddRatingCriteria against this session
 * and packs the results into bits. Score, time, waves and missedSwipes are public fields that the
 * class itself never changes.
 */
using System.Collections.Generic;

public class Session
{
	/// <summary>
	/// One entry per AddSwipe call, pairing the item id with the trigger string passed in;
	/// destructType is null when no trigger was given.
	/// </summary>
	public struct DestructRecord
	{
		public string id;
		public string destructType;

		public DestructRecord(string id, string destructMethod)
		{
			this.id = id;
			this.destructType = destructMethod;
		}
	}

	/// <summary>
	/// A single static instance, so every Add call made on it accumulates in that one shared
	/// object.
	/// </summary>
	public static readonly Session DummySession = new Session();
	
    public string levelName;
    public string characterPlayedAs;
	public int score;
	public float time;
	public int waves;
	
	public int incorrectGuesses;
	public int missedSwipes;
    /// <summary>
    /// Counts distinct combo sizes, not combos: two 3-item combos and one 5-item combo give 2.
    /// </summary>
    public int numCombos { get { return combos.Keys.Count; } }
	public int numSwipes { get; private set; }
	public int numJuggles { get; private set; }
	public int numHits { get; private set; }

	/// <summary>
	/// Maps a combo size to how many combos of that size happened, as filled in by AddCombo.
	/// </summary>
	public Dictionary<int,int> combos { get; protected set; }
	public Dictionary<string,int> methodOfSwipe { get; protected set; }
	public Dictionary<string, int> swipes { get; protected set; }
    public Dictionary<string, int> juggles { get; protected set; }
	public List<DestructRecord> destructedItems { get; protected set; }

	private Dictionary<string,int> _hits;

    /// <summary>
    /// Criteria read by rating; the order in which they are added fixes each one's bit position.
    /// </summary>
    protected List<ISessionTest> _ratingTests;
	
	public Session()
	{
		numSwipes = 0;
		numJuggles = 0;

        swipes = new Dictionary<string,int>();
		juggles = new Dictionary<string,int>();
		_hits = new Dictionary<string, int>();
		combos = new Dictionary<int, int>();
		methodOfSwipe = new Dictionary<string, int>();
        destructedItems = new List<DestructRecord>();
        _ratingTests = new List<ISessionTest>();
	}
	
	/// <summary>
	/// Adds count to the id's swipe total and to numSwipes, and a non-empty triggeredBy also adds
	/// count to methodOfSwipe. One DestructRecord is logged per call whatever count is, so
	/// AddSwipe("crate", "Standard", 3) adds 3 to swipes["crate"] and to methodOfSwipe["Standard"]
	/// but logs one record.
	/// </summary>
	public void AddSwipe(string id, string triggeredBy = null, int count = 1)
	{
		IncreaseBy(swipes, id, count);
		numSwipes += count;

		if(!string.IsNullOrEmpty(triggeredBy))
		{
			if(!methodOfSwipe.ContainsKey(triggeredBy))
			{
				methodOfSwipe.Add(triggeredBy, 0);
			}

			methodOfSwipe[triggeredBy] = methodOfSwipe[triggeredBy] + count;
		}

		destructedItems.Add(new DestructRecord(id, triggeredBy));
	}
	
	/// <summary>
	/// Same counting as AddSwipe, without trigger tracking or a destruct record; AddHit below works
	/// the same way on the private hit table.
	/// </summary>
	public void AddJuggle(string id, int count = 1)
	{
		IncreaseBy(juggles, id, count);
		numJuggles += count;
	}

	public void AddHit(string id, int count = 1)
	{
		IncreaseBy(_hits, id, count);
		numHits += count;
	}

	/// <summary>
	/// The first combo of a given size creates its entry at 0, which is then incremented to 1.
	/// </summary>
	public void AddCombo(int numItems)
	{
		if(!combos.ContainsKey(numItems))
		{
			combos.Add(numItems, 0);
		}

		combos[numItems] = combos[numItems] + 1;
	}

	public int GetSwipeCount(string id)
	{
		return GetSwipeCount(new string[]{id});
	}
	
	public int GetSwipeCount(string[] ids)
	{
		return GetCount(swipes,ids);
	}

	/// <summary>
	/// A method that never triggered a swipe returns 0.
	/// </summary>
	public int GetMethodOfDestructCount(string method)
	{
		return GetCount(methodOfSwipe, new string[]{method});
	}

    public void AddRatingCriteria (ISessionTest criteria)
    {
        _ratingTests.Add(criteria);
    }

	/// <summary>
	/// Sums the values of every key equal to an entry in ids. Missing ids add 0 and a repeated id
	/// is counted again, so {"a","a"} with a=2 returns 4.
	/// </summary>
	protected int GetCount(Dictionary<string,int> dict, string[] ids)
	{
		int count = 0;
		for(int i = 0; i < ids.Length; i++)
		{
			foreach(string s in dict.Keys)
			{
				if(s == ids[i])
				{
					count += dict[s];
				}
			}
		}
		
		return count;
	}

	protected void IncreaseBy(Dictionary<string,int> dict, string key, int amount)
	{
		if(!dict.ContainsKey(key))
		{
			dict.Add(key, amount);
		}
		else
		{
			dict[key] = dict[key] + amount;
		}
	}

	/// <summary>
	/// The Combos line near the top and Total Combos both print the number of distinct sizes; the
	/// per-size counts follow under Total Combos. Hits appear only as a total.
	/// </summary>
	public string OutputInfo()
	{
		string output = string.Format("Session Information [{0}]\n",levelName);
		output += string.Format("\tScore: {0}\n\tTime: {1}\n\t Combos: {2}\n",
		                        score,time,combos.Keys.Count);
		output += string.Format("\tTotal Swipes: {0}\n", numSwipes);

		foreach(KeyValuePair<string,int> pair in swipes)
		{
			output += string.Format("\t\t{0}: {1}\n", pair.Key, pair.Value);
		}

		output += "\tItems destroyed by type...\n";
		foreach(KeyValuePair<string, int> pair in methodOfSwipe)
		{
			output += string.Format("\t\t{0} : {1}\n", pair.Key, pair.Value);
		}

		output += string.Format("\tTotal Juggles: {0}\n", numJuggles);
		foreach(KeyValuePair<string,int> pair in juggles)
		{
			output += string.Format("\t\t{0}: {1}\n",pair.Key,pair.Value);
		}

		output += string.Format("\tTotal Combos: {0}\n", combos.Keys.Count);
		foreach(KeyValuePair<int,int> pair in combos)
		{
			output += string.Format("\t\t{0} item combos: {1}\n", pair.Key, pair.Value);
		}

		output += string.Format("\tTotal times player hit by obstacles: {0}\n", numHits);

		return output;
	}

    /*
	 * Returns a bit flag for each rating criteria the session met,
	 * the bit position matching the order the criteria were added in
	 */
	public int rating
	{
		get
		{
            int flags = 0;

            // Walks the tests from last to first; order doesn't matter because each test sets only
            // its own bit. With three tests where the first and third pass, flags is 1 | 4 = 5. C#
            // masks shift counts to 0-31, so only 32 tests get distinct bits.
            int i = _ratingTests.Count;
            int total = 0;

            while(i-->0)
            {
                if (_ratingTests[i].MetCriteria(this))
                {
                    total++;
                    // apply to respective position in flags
                    flags = flags | (1 << i);
                }
            }

            // The logs report only bits 0 to 2; later tests still set higher bits in the returned
            // value.
            UnityEngine.Debug.Log("Flags: " + flags);
            UnityEngine.Debug.Log("Slot 1 Criteria? " + ((flags & 1) != 0));
            UnityEngine.Debug.Log("Slot 2 Criteria? " + ((flags & 2) != 0));
            UnityEngine.Debug.Log("Slot 3 Criteria? " + ((flags & 4) != 0));

            return flags;
		}
	}
}
