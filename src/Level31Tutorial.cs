using UnityEngine;
using LANNEVAN.Sound;
using Bombe;

/// <summary>
/// Tutorial priorities go from 0 to 7; 4 and 5 are not used here.
/// </summary>
public class Level31Tutorial : TutorialSwipeSystems
{
    #region Implementation
    protected override void SetupSounds()
	{
		//call main method before add/overwrite stuff, eg. the tutorial levels
		base.SetupSounds();

        // One voice at a time on vo, the higher priority line winning; vo is not made the default channel.
        sounds.CreateChannel("vo", maxPlaybacks: 1, usePriority: true, setAsDefault: false);
		sounds.LoadLocalized("Level3-1Tutorial/Level3-1Tutorial_1", "tutorial_intro").SetPriority(0);
        sounds.LoadLocalized("Level3-1Tutorial/Level3-1Tutorial_2", "tutorial_tuthand").SetPriority(1);
        // This line is loaded from the Level2-3 tutorial folder.
        sounds.LoadLocalized("Level2-3Tutorial/Level2-3Tutorial_773", "tutorial_demonstrate").SetPriority(2);
        sounds.LoadLocalized("Level3-1Tutorial/Level3-1Tutorial_4", "tutorial_inactive_box").SetPriority(3);
		sounds.LoadLocalized("Level3-1Tutorial/Level3-1Tutorial_7", "tutorial_inactive_mutagen_alt").SetPriority(6);
		sounds.LoadLocalized("Level3-1Tutorial/Level3-1Tutorial_8", "tutorial_success").SetPriority(7);
    }
    #endregion
}
