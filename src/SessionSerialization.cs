/*
 * Converts GlobalSession save data to and from one comma-separated line. Each session starts with
 * "1,playerID,playerName" and continues with three-token entries "storageID,key,value" for its int
 * dictionaries (2 highScore through 9 methodOfDestruct, 11 achievementCollected), plus two-token
 * entries 10 and 12 for the last level and the last level started. DecodeString walks that token
 * stream using the same storage ids that EncodeSession writes.
 */
using System.Collections.Generic;

using System;

public class SessionSerialization
{
	private static readonly char delimeter = ',';

	/// <summary>
	/// For example, playerID 7, name "P1", highScore {3:500}, lastLevel 4, lastLevelStarted 4 and
	/// all other dictionaries empty give "1,7,P1,2,3,500,10,4,12,4".
	/// </summary>
	public static string EncodeSession(GlobalSession s)
	{
		string session = string.Format("1{0}{1}{0}{2}",delimeter,s.playerID,s.playerName);

		session += EncodeIntPair(s.highScore, 2);
		session += EncodeIntPair(s.rating, 3);
		session += EncodeIntPair(s.waveCount, 4);
		session += EncodeIntPair(s.combos, 5);
		session += EncodeIntPair(s.swipe,6);
		session += EncodeIntPair(s.juggle,7);
		session += EncodeIntPair(s.playCount,8);
		session += EncodeIntPair(s.methodOfDestruct,9);

		session += string.Format("{0}10{0}{1}",delimeter,s.lastLevel);

		session += EncodeIntPair(s.achievementCollected, 11);

		session += string.Format("{0}12{0}{1}",delimeter,s.lastLevelStarted);

		return session;
	}

	private static string EncodeIntPair(Dictionary<int,int> dict, int storageID)
	{
		string result = string.Empty;
		
		foreach(KeyValuePair<int,int> pair in dict)
		{
			// Each entry becomes ",storageID,key,value"; an empty dictionary adds nothing.
			string part = string.Format("{0}"+storageID+"{0}{1}{0}{2}",delimeter,pair.Key,pair.Value);

			result = (result == null) ? part : result+part;
		}
		
		return result;
	}

	/// <summary>
	/// Writes the version number, then each session with a comma in front of it.
	/// </summary>
	public static string EncodeString(GlobalSession[] savedSessions)
	{
		int version = 1;

		string encodedList = string.Empty;

		for(int i = 0; i < savedSessions.Length; i++)
		{
			encodedList += delimeter + EncodeSession(savedSessions[i]);
		}

		return version + encodedList;
	}
	
	public static GlobalSession DecodeString(string session)
	{
		GlobalSession s = new GlobalSession();
		// playerName must not contain a comma, since Split breaks on every one and all later
		// tokens would shift.
		string[] data = session.Split(delimeter);

		int i = 0;
		while(i < data.Length)
		{
			// The first two tokens of every entry must be integers; int.Parse throws on anything
			// else, and a lone trailing token makes data[i+1] throw IndexOutOfRangeException.
			int id = int.Parse(data[i]);
            int levelID = int.Parse(data[i+1]); // level or achievement id
            
			if(id == 10)
			{
                // last level == special case
				s.lastLevel = levelID;
                i+=2; // only an id and a value are stored for this entry
				continue;
			}
            else if(id == 12)
            {
                // last level started == special case
                s.lastLevelStarted = levelID;
                i+=2; 
                continue;
            }

			// Entries other than 10 and 12 take three tokens; an unknown id is read and skipped
			// the same way.
			string part = data[i+2];

			if(id == 1)
			{
				s.playerID = levelID;
				s.playerName = part;
			}

			if(id == 2)
			{
				// Dictionary.Add throws if the same storage id and key appear twice in the input.
				s.highScore.Add(levelID, int.Parse(part));
			}

			if(id == 3)
			{
				s.rating.Add(levelID, int.Parse(part));
			}

			if(id == 4)
			{
				s.waveCount.Add(levelID, int.Parse(part));
			}

			if(id == 5)
			{
				s.combos.Add(levelID, int.Parse(part));
			}

			if(id == 6)
			{
				s.swipe.Add(levelID, int.Parse(part));
			}

			if(id == 7)
			{
				s.juggle.Add(levelID, int.Parse(part));
			}

			if(id == 8)
			{
				s.playCount.Add(levelID, int.Parse(part));
			}

			if(id == 9)
			{
				s.methodOfDestruct.Add(levelID, int.Parse(part));
			}

            if(id == 11)
            {
                s.achievementCollected.Add(levelID, int.Parse(part));
            }

			i += 3;
		}

		return s;
	}
}
