/*
 * Exercises the save model in-process. Played builds a Session for a level and score, with rating
 * criteria added in order. GlobalSession.AddSession merges each play into the per-level counts,
 * bits and bests. SessionSystem and AchievementSystem work on the current player's save. The tests
 * cover merging, the encode/decode round trip, reading back through a new SessionSystem after an
 * engine reset, and achievement unlocking.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Saved progress: sessions merged into the current player's save, written to PlayerPrefs and read back.
/// </summary>
public class SessionTests
{
	/// <summary>
	/// Each criterion's position becomes its rating bit: the first passing criterion sets bit 0,
	/// the second sets bit 1, and so on.
	/// </summary>
	static Session Played(string level, int score, params ISessionTest[] criteria)
	{
		var session = new Session { levelName = level, score = score };
		foreach (var c in criteria)
			session.AddRatingCriteria(c);
		return session;
	}

	[Fact]
	public void SavedPlayerIsReadBackByANewSessionSystem()
	{
		GameFixture.Start();
		var first = new SystemManager().Add<SessionSystem>().Initialize().Get<SessionSystem>();
		// The player slot is chosen before SaveSession so that the play is stored under slot 2.
		first.currentPlayer = 2;
		first.saved.playerName = "CASEY";
		first.SaveSession(Played("Level1-2", 40));

		// After the reset, a fresh SessionSystem must find slot 2 on its own, so the name, the
		// play count and the score all come from what the first system wrote.
		GameFixture.ResetEngine();
		var second = new SystemManager().Add<SessionSystem>().Initialize().Get<SessionSystem>();
		Assert.True(second.HasPlayer(2));
		second.currentPlayer = 2;
		Assert.Equal("CASEY", second.saved.playerName);
		Assert.Equal(1, second.PlayCount("Level1-2"));
		Assert.Equal(40, second.saved.GetHighScore("Level1-2"));
	}

	[Fact]
	public void AddSessionMergesRatingBitsAndKeepsTheBestScoreAndWaves()
	{
		GameFixture.Start();
		var save = new GlobalSession();
		// Low scores 10, so ScoreAtLeast(5) passes (bit 0) and ScoreAtLeast(100) fails.
		var low = Played("Level2-1", 10, new ScoreAtLeast(5), new ScoreAtLeast(100));
		low.waves = 7;
		save.AddSession(low);
		// High scores 300, so ScoreAtLeast(1000) fails and ScoreAtLeast(100) passes (bit 1); ORed
		// with low this gives 0b011, and GetRating counts the two set bits.
		var high = Played("Level2-1", 300, new ScoreAtLeast(1000), new ScoreAtLeast(100));
		high.waves = 3;
		high.AddSwipe("footbot", "Powerup", 3);
		save.AddSession(high);
		// The third play has no criteria, yet it still adds to the play count, which makes 3.
		save.AddSession(Played("Level2-1", 50));

		Assert.Equal(3, save.GetPlayCount("Level2-1"));
		Assert.Equal(0b011, save.rating[StringLookup.GetID("Level2-1")]);
		Assert.Equal(2, save.GetRating("Level2-1"));
		Assert.Equal(300, save.GetHighScore("Level2-1"));
		// The waves best stays at 7 from the first play even though the later play had only 3.
		Assert.Equal(7, save.GetWaveCount("Level2-1"));
		Assert.Equal(3, save.GetSwipeCount("footbot"));
		Assert.Equal(3, save.GetMethodOfDestructCount("Powerup"));
	}

	[Fact]
	public void SerializationRoundTripKeepsEveryField()
	{
		var save = new GlobalSession { playerID = 3, playerName = "ROBIN", lastLevelStarted = 4 };
		var session = Played("Level1-1", 25, new ScoreAtLeast(20));
		session.waves = 2;
		session.AddSwipe("mouser", "Powerup", 2);
		session.AddJuggle("pizzaShake");
		session.AddCombo(3);
		save.AddSession(session);
		// Achievement id 23 is marked collected directly, and must read back under its looked-up
		// name.
		save.achievementCollected.Add(23, 1);

		var back = SessionSerialization.DecodeString(SessionSerialization.EncodeSession(save));

		// Re-encoding the decoded save must give the same string, so any field lost in decoding
		// would fail here.
		Assert.Equal(SessionSerialization.EncodeSession(save), SessionSerialization.EncodeSession(back));
		Assert.Equal("ROBIN", back.playerName);
		Assert.Equal(4, back.lastLevelStarted);
		Assert.Equal(save.lastLevel, back.lastLevel);
		Assert.Equal(1, back.GetRating("Level1-1"));
		Assert.True(back.CollectedAchievementOrPowerup(StringLookup.GetName(23)));
	}

	[Fact]
	public void AchievementUnlocksOnlyWhenItsTestIsMet()
	{
		GameFixture.Start();
		var sessions = GlobalSystems.Get<SessionSystem>();
		// Fifty powerup swipes on pipeMouser meet the test of achievement 55 but not that of 20.
		sessions.currentPlayer = 1;
		var session = Played("Level1-3", 0);
		session.AddSwipe("pipeMouser", "Powerup", 50);
		sessions.SaveSession(session);

		string[] unlocked = GlobalSystems.Get<AchievementSystem>().TestNewAchievements();

		Assert.Contains(StringLookup.GetName(55), unlocked);
		Assert.DoesNotContain(StringLookup.GetName(20), unlocked);
		Assert.True(sessions.saved.CollectedAchievementOrPowerup(StringLookup.GetName(55)));
		// A second check returns nothing, since 55 is already recorded as collected.
		Assert.Empty(GlobalSystems.Get<AchievementSystem>().TestNewAchievements());
	}
}
