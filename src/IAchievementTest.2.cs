/// <summary>
/// Decides from the last session and the overall save whether an achievement is now unlocked.
/// </summary>
public interface IAchievementTest {
   bool Unlocked(Session lastSession, GlobalSession currentSave);
}
