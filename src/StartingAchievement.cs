/*
 * This achievement is unlocked by default
 */
public class StartingAchievement : IAchievementTest
{
    /// <summary>
    /// Always unlocked, whatever the session.
    /// </summary>
    public bool Unlocked(Session lastSession, GlobalSession currentSave)
    {
        return true;
    }
}
