/*
 * Keeps per-player save data in PlayerPrefs. Each slot's GlobalSession is stored as an encoded
 * string under the slot number, and lastPlayer records the selected slot. Initialize decodes slots
 * 0 to 3, then selects the last slot. Selecting a slot with no data creates an empty GlobalSession
 * for it. SaveSession logs the session's counters, adds it to the current player's data and writes
 * that data straight back.
 */
using System.Collections.Generic;
using Bombe;
using UnityEngine;

public class SessionSystem : Disposable, IStepSystem, ISystem {

	public Session lastSession { get; protected set; }
	public GlobalSession saved { get; protected set; }
	public Dictionary<int, GlobalSession> savedPlayers {get; protected set;}

	protected List<Session> _gameSessions;
	protected int _currentPlayer = -1;
	protected int _maxPlayers = 4;

	public void Initialize(SystemManager manager)
	{
		savedPlayers = new Dictionary<int, GlobalSession>();
		_gameSessions = new List<Session>();
		var p = _maxPlayers;
		// The test runs before the decrement, so with _maxPlayers at 4 the body sees p as 3, 2, 1
		// and 0.
		while(p-- > 0)
		{
			string sessionString = PlayerPrefs.GetString(p.ToString());
			if(!string.IsNullOrEmpty(sessionString))
			{
				var player = SessionSerialization.DecodeString(sessionString);
				savedPlayers.Add(p, player);
			}
		}

		// With nothing stored this is 5, a slot the loop never reads, so the setter starts a fresh
		// empty session there.
		var lastPlayer = PlayerPrefs.GetInt("lastPlayer", _maxPlayers+1);


		currentPlayer = lastPlayer;
	}	
    
	public void SaveSession(Session session)
	{
		_gameSessions.Add(session);
		lastSession = session;
		string outputString = "SESSION TRACKING DATA:\n";
		foreach(KeyValuePair<string, int> pair in session.swipes)
		{
			outputString += "Swipes: \n";
			outputString += "\t" + pair.Key + ": " + pair.Value + "\n";
		}

		foreach(KeyValuePair<int, int> pair in session.combos)
		{
			outputString += "combos: \n";
			outputString += "\t" + pair.Key + ": " + pair.Value + "\n";
		}

		foreach(KeyValuePair<string, int> pair in session.methodOfSwipe)
		{
			outputString += "Method of Destruct: \n";
			outputString += "\t" + pair.Key + ": " + pair.Value + "\n";
		}
		Debug.Log(outputString);

		// Requires a selected player, since saved is only set by the currentPlayer setter.
		saved.AddSession(session);
		

		Debug.Log(session.OutputInfo());

		Flush();
	}

	

	public void Flush()
	{
		string sessionString = SessionSerialization.EncodeSession(saved);
		// The key is the current slot number; for example, slot 2 is written under the key 2.
		PlayerPrefs.SetString(_currentPlayer.ToString(), SessionSerialization.EncodeSession(saved));
		PlayerPrefs.Save();
		Debug.Log("Saved serialized info: " + sessionString);
	}

	public bool HasPlayed(string levelID)
	{
		return PlayCount(levelID) > 0;
	}

	public int PlayCount(string levelID)
	{
		return saved.GetPlayCount(levelID);
	}

	public bool HasPlayer(int slot)
	{
		return savedPlayers.ContainsKey(slot);
	}

	public bool DeletePlayer(int slot)
	{
		bool isDeleted = HasPlayer(slot);
		if(isDeleted)
		{
			// Switching to slot 5 first means the Flush below writes to that slot rather than
			// recreating the deleted one.
			currentPlayer = _maxPlayers + 1;
			PlayerPrefs.DeleteKey(slot.ToString());
			PlayerPrefs.Save();
			savedPlayers.Remove(slot);
			Flush();   
		}
		return isDeleted;
	}

	public string lastLevel
	{
		get
		{
			return saved != null ? saved.GetLevelName(saved.lastLevel) : null;
		}	
	}

	public int currentPlayer
	{
		get
		{
			return _currentPlayer;
		}
		set
		{
			// An unseen slot gets a new GlobalSession, added to savedPlayers but not written to
			// PlayerPrefs until a Flush.
			if(savedPlayers.ContainsKey(value))
			{
				saved = savedPlayers[value];
			}
			else
			{
				saved = new GlobalSession();
				savedPlayers.Add(value, saved);
			}
			_currentPlayer = value;
			// The chosen slot is kept for Initialize to read on the next start.
			PlayerPrefs.SetInt("lastPlayer", value);
		}
	}

    public void Step()
    {
    }

    public void Dispose()
    {
    }
}
