/*
 * 
 * This achievement verifies the recorded wave matches or is greater than what is given
 * 
 * Use cases:
 * 1) within a single session you must reach a certain wave
 * 2) across saved sessions the accumulated wave count must reach the given wave
 * 
 * Used as a rating criteria only the last session's wave is checked
 */


public class WaveAtLeast : IAchievementTest, ISessionTest
{
    private string _level;
    private int _wave;
    private bool _singleSession;

    public WaveAtLeast(string level, int wave, bool singleSession)
    {
        _level = level;
        _wave = wave;
        _singleSession = singleSession;
    }

    /// <summary>
    /// A single-session test with no level name; Unlocked only passes here if the level name is
    /// also null.
    /// </summary>
    public WaveAtLeast(int wave)
    {
        _level = null;
        _wave = wave;
        _singleSession = true;
    }

    public bool MetCriteria(Session session)
    {
        return session.waves >= _wave;
    }
    
    /// <summary>
    /// Single-session tests need the last play on the named level; cumulative ones read the saved
    /// wave count for that level regardless of the last play.
    /// </summary>
    public bool Unlocked(Session lastSession, GlobalSession currentSave)
    {
        // is it a one and done or can it be pulled in overtime?
        if (_singleSession && lastSession.levelName == _level)
        {
            return lastSession.waves >= _wave;
        }
        else if(!_singleSession)
        {
            return currentSave.GetWaveCount(_level) >= _wave;
        }

        return false;
    }
}
