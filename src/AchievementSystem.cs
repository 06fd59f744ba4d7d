/*
 * Registers achievement tests under integer ids and finds which of them the latest play session
 * newly satisfies. Initialize adds the tests to a dictionary and runs one check partway through.
 * TestNewAchievements turns each id into a name and skips names the saved data already counts as
 * collected. It asks each remaining test to judge the session against the saved data, then records
 * any new unlocks and flushes the session system. Initialize must run first, because it sets
 * _session, which every other method reads.
 */
using UnityEngine;
using System.Collections.Generic;
using Bombe;

public class AchievementSystem : Disposable, IStepSystem, ISystem {
    /// <summary>
    /// Comes from the SystemManager in Initialize; saved progress and the last session are both
    /// reached through it.
    /// </summary>
    protected SessionSystem _session;
    /// <summary>
    /// Keyed by the achievement id that StringLookup turns into a name; Dictionary.Add throws on a
    /// repeated key, so every id passed to Add must be unique.
    /// </summary>
    protected Dictionary<int, IAchievementTest> _tests = new Dictionary<int,IAchievementTest>();

    public void Initialize(SystemManager manager) {
        _session = manager.Get<SessionSystem>();

        _tests.Add(23, new PlayCountAtLeast(1, "Level1-1"));
        _tests.Add(24, new PlayCountAtLeast(1, "Level1-1"));
        _tests.Add(25, new PlayCountAtLeast(1, "Level1-1"));
        _tests.Add(26, new PlayCountAtLeast(1, "Level1-1"));
    

        // At this point only ids 23 to 26 are registered, so this call evaluates just those four;
        // tests added below are checked only on later calls.
        TestNewAchievements();

        _tests.Add(20, new PlayCountAtLeast(1, "Level1-5"));
        _tests.Add(22, new PlayCountAtLeast(1, "Level2-5"));
        _tests.Add(21, new PlayCountAtLeast(1, "Level3-5"));
        _tests.Add(27, new WaveAtLeast("DojoSliceAThon", 5, true));
        _tests.Add(28, new ItemsSwipedAtLeast(500, false, "footbot"));
        _tests.Add(29, new RatingAtLeast(3, "Level1-1", "Level1-2", "Level1-3", "Level1-4", "Level1-5"));
        // Groups the three swipe tests into one CombinedAchievementTest under a single id.
        _tests.Add(30, new CombinedAchievementTest(new ItemsSwipedAtLeast(1, false, "iceCreamKitty"), new ItemsSwipedAtLeast(1, false, "bebop"), new ItemsSwipedAtLeast(1, false, "rocksteady")));
        _tests.Add(31, new SplashOfOrangeTest());
        _tests.Add(32, new ScoreAtLeast(50, null, true));
        // Wraps fifteen three-rating tests, one per level, with the number 6 in a CombinedAtLeast.
        _tests.Add(33, new CombinedAtLeast(6,
                                      new RatingAtLeast(3, "Level1-1"),
                                      new RatingAtLeast(3, "Level1-2"),
                                      new RatingAtLeast(3, "Level1-3"),
                                      new RatingAtLeast(3, "Level1-4"),
                                      new RatingAtLeast(3, "Level1-5"),
                                      new RatingAtLeast(3, "Level2-1"),
                                      new RatingAtLeast(3, "Level2-2"),
                                      new RatingAtLeast(3, "Level2-3"),
                                      new RatingAtLeast(3, "Level2-4"),
                                      new RatingAtLeast(3, "Level2-5"),
                                      new RatingAtLeast(3, "Level3-1"),
                                      new RatingAtLeast(3, "Level3-2"),
                                      new RatingAtLeast(3, "Level3-3"),
                                      new RatingAtLeast(3, "Level3-4"),
                                      new RatingAtLeast(3, "Level3-5")));
        _tests.Add(34, new ScoreAtLeast(100, null, true));
        _tests.Add(35, new PlayCountAtLeast(1, "Level1-5"));
        _tests.Add(36, new PlayCountAtLeast(1, "Level2-5"));
        _tests.Add(37, new PlayCountAtLeast(1, "Level3-5"));


        _tests.Add(38, new ItemsSwipedAtLeast(1, true, "raphPowerup"));
        _tests.Add(39, new ItemsSwipedAtLeast(1, true, "leoPowerup"));
        _tests.Add(40, new ItemsSwipedAtLeast(1, true, "mikePowerup"));
        _tests.Add(41, new ItemsSwipedAtLeast(1, true, "donniePowerup"));
        _tests.Add(42, new ItemsSwipedAtLeast(1, true, "aprilPowerup"));
        _tests.Add(43, new ItemsSwipedAtLeast(1, true, "splinterPowerup"));
        _tests.Add(44, new ItemsSwipedAtLeast(1, true, "broPowerup"));
        _tests.Add(45, new ItemsSwipedAtLeast(500, false, "footbot", "kraangDroid", "kraang", "mouser", "pipeMouser", "hackingSaucer", "parachuteFootbot"));
        _tests.Add(46, new ItemsSwipedAtLeast(100, false, "mouser", "pipeMouser"));

        _tests.Add(47, new CombinedAchievementTest(new PlayCountAtLeast(1, "DojoSliceAThon"), new PlayCountAtLeast(1, "DojoPipe"), new PlayCountAtLeast(1, "DojoPizza"), new PlayCountAtLeast(1, "DojoHack")));
        _tests.Add(48, new WaveAtLeast("DojoPipe", 10, false));
        _tests.Add(49, new ItemsSwipedAtLeast(50, true, "parachuteFootbot").SetTargetLevel("DojoPizza")); // NOTE: Special level requirement test!
        _tests.Add(50, new WaveAtLeast("DojoHack", 10, false));
        _tests.Add(51, new GotComboOfAtLeast(3, 10));
        _tests.Add(52, new ScoreAtLeast(100, "DojoSliceAThon", false));
        _tests.Add(53, new ItemsSwipedAtLeast(100, false, "kraangDroid", "kraang", "hackingSaucer"));
        // A single RatingAtLeast given all fifteen levels, unlike id 33, which wraps one test per
        // level.
        _tests.Add(54, new RatingAtLeast(3, "Level1-1","Level1-2","Level1-3","Level1-4","Level1-5",
                                            "Level2-1","Level2-2","Level2-3","Level2-4","Level2-5",
                                            "Level3-1","Level3-2","Level3-3","Level3-4","Level3-5"));
        _tests.Add(55, new DestructMethodAtLeast(50, "Powerup"));
        _tests.Add(56, new DestructMethodAtLeast(50, "waterBalloon", "waterBalloonOrange"));
        _tests.Add(57, new ItemJuggledAtLeast(50, "pizzaShake"));
    }

    public string[] TestNewAchievements( bool setToUnlocked = true ) {
        // Let's consider newly unlocked achievements.

        List<string> unlocked = new List<string>();

        // When no session has been played yet, DummySession stands in, so tests still run and
        // report against saved data alone.
        Session s = _session.lastSession;

        if ( s == null )
            s = Session.DummySession;

        // The returned names follow the dictionary's enumeration order, which is not guaranteed to
        // be id order.
        foreach( KeyValuePair<int,IAchievementTest> kvp in _tests ) {
            int actionId = kvp.Key;
            string name = StringLookup.GetName( actionId );

            // Already-collected names are skipped, so a test is never re-evaluated or re-recorded
            // once its achievement is saved.
            if( !_session.saved.CollectedAchievementOrPowerup( name ) ) {
                bool unlockedNow = kvp.Value.Unlocked( s, _session.saved );

                if( unlockedNow ) {
                    unlocked.Add( name );

                    // With setToUnlocked false the method only previews: it returns the names but
                    // writes nothing and does not flush.
                    if( setToUnlocked )
                        _session.saved.achievementCollected.Add( actionId, 1 );
                }
            }
        }

        // Flushes only when something was both unlocked and written, so a check with no new
        // unlocks does no save.
        if( unlocked.Count > 0 && setToUnlocked )
            _session.Flush();

        return unlocked.ToArray();
    }

    public bool IsUnlocked(string name) {
        // Uses the same saved-data lookup that TestNewAchievements uses to skip collected names,
        // so both agree on what counts as unlocked.
        return _session.saved.CollectedAchievementOrPowerup(name);
    }

    /// <summary>
    /// Does nothing each frame; unlocks are found only when TestNewAchievements is called.
    /// </summary>
    public void Step() {

    }

    public void Dispose() {

    }
}
