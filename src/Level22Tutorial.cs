using UnityEngine;
using Bombe;
using LANNEVAN.Sound;
/// <summary>
/// The tutorial adds its own voice channel and lines after the base tutorial sound setup.
/// </summary>
public class Level22Tutorial : TutorialSwipeSystems
{
	#region Implementation
	protected override void SetupSounds()
	{
		//call main method before add/overwrite stuff, eg. the tutorial levels
		base.SetupSounds();

        // One voice at a time on vo, the higher priority line winning; vo is not made the default channel.
        sounds.CreateChannel("vo", maxPlaybacks: 1, usePriority: true, setAsDefault: false);
		// Priorities rise from 0 to 6 in the order of the tutorial steps.
		sounds.LoadLocalized("Level2-2Tutorial/Level2-2Tutorial_154", "tutorial_intro").SetPriority(0);
        sounds.LoadLocalized("Level2-2Tutorial/Level2-2Tutorial_155", "tutorial_intro2").SetPriority(1);
		sounds.LoadLocalized("Level2-2Tutorial/Level2-2Tutorial_156", "tutorial_intro3").SetPriority(2);
		sounds.LoadLocalized("Level2-2Tutorial/Level2-2Tutorial_158", "tutorial_youtry").SetPriority(3);
        // Shares priority 3 with tutorial_youtry.
        sounds.LoadLocalized("Level2-2Tutorial/Level2-2Tutorial_158_B", "tutorial_youtry2").SetPriority(3);
		sounds.LoadLocalized("Level2-2Tutorial/Level2-2Tutorial_159", "tutorial_inactivity").SetPriority(4);
		sounds.LoadLocalized("Level2-2Tutorial/Level2-2Tutorial_163", "tutorial_encourage1").SetPriority(5);
		sounds.LoadLocalized("Level2-2Tutorial/Level2-2Tutorial_164", "tutorial_encourage2").SetPriority(6);

    }
	#endregion
}
