/// <summary>
/// Unlocks on Level1-4 when at least one swipe was recorded and no Standard item other than the
/// orange water balloon was destroyed.
/// </summary>
public class SplashOfOrangeTest : IAchievementTest
{
    public bool Unlocked(Session lastSession, GlobalSession currentSave)
    {
        bool levelRequirementMet = lastSession.levelName == "Level1-4";
        string allowedID = "waterBalloonOrange";

        // check if hit standard items or powerups we dont want to
        // if anything hit we're not interested
        for (int i = 0; i < lastSession.destructedItems.Count; i++)
        {
            Session.DestructRecord destruct = lastSession.destructedItems[i];
                   
            if (destruct.destructType == "Standard" && destruct.id != allowedID)
            {
                return false;
            }
        }

        // didnt hit anything
        if (lastSession.destructedItems.Count == 0)
        {
            return false;
        }

        return levelRequirementMet;
    }
}
