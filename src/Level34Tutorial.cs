/*
 * Tutorial level setup that, after the base sounds, adds a vo channel and loads nine localized
 * tutorial voice lines.
 */
using UnityEngine;

public class Level34Tutorial : TutorialSwipeSystems {
	protected override void SetupSounds()
	{
		base.SetupSounds();
		
		sounds.CreateChannel("vo", 1, true, false);

		// Priorities rise from 0 to 8 in the listed order; these calls pass no channel name.
		sounds.LoadLocalized("Level3-4Tutorial/Level3-4Tutorial_1", "tutorial_intro").SetPriority(0);
		sounds.LoadLocalized("Level3-4Tutorial/Level3-4Tutorial_2", "tutorial_tuthand1").SetPriority(1);
		sounds.LoadLocalized("Level3-4Tutorial/Level3-4Tutorial_3", "tutorial_tuthand2").SetPriority(2);
		sounds.LoadLocalized("Level3-4Tutorial/Level3-4Tutorial_4", "tutorial_demonstrate").SetPriority(3);
		sounds.LoadLocalized("Level3-4Tutorial/Level3-4Tutorial_5", "tutorial_inactive").SetPriority(4);
		sounds.LoadLocalized("Level3-4Tutorial/Level3-4Tutorial_6", "tutorial_inactive_alt").SetPriority(5);
		sounds.LoadLocalized("Level3-4Tutorial/Level3-4Tutorial_7", "tutorial_inactive2").SetPriority(6);
		sounds.LoadLocalized("Level3-4Tutorial/Level3-4Tutorial_8", "tutorial_success").SetPriority(7);
		sounds.LoadLocalized("Level3-4Tutorial/Level3-4Tutorial_9", "tutorial_outro").SetPriority(8);

	}
}
