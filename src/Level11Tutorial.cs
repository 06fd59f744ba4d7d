/*
 * Loads the spoken lines for the first level's tutorial on a single "vo" channel, which is created
 * after the base sounds are set up.
 */
using UnityEngine;
using Bombe;

public class Level11Tutorial : TutorialSwipeSystems
{
	protected override void SetupSounds(){

		base.SetupSounds();
		sounds.CreateChannel("vo", 1, true, false);
		// Priorities climb from 0 to 7 in listing order; tutorial_youtry reuses a Level1-5 clip
		// and shares priority 2 with tutorial_youtry2.
		sounds.LoadLocalized("Level1-1Tutorial/Level1-1Tutorial_001", "tutorial_intro", null).SetPriority(0);		
		sounds.LoadLocalized("Level1-1Tutorial/Level1-1Tutorial_006", "tutorial_intro3", null).SetPriority(1);		
		sounds.LoadLocalized("Level1-5Tutorial/Level1-5Tutorial_10", "tutorial_youtry", null).SetPriority(2);		
		sounds.LoadLocalized("Level1-1Tutorial/Level1-1Tutorial_008", "tutorial_youtry2", null).SetPriority(2);
		sounds.LoadLocalized("Level1-1Tutorial/Level1-1Tutorial_011", "tutorial_yougotit", null).SetPriority(3);		
		sounds.LoadLocalized("Level1-1Tutorial/Level1-1Tutorial_013", "tutorial_combo", null).SetPriority(4);		
		sounds.LoadLocalized("Level1-1Tutorial/Level1-1Tutorial_020", "tutorial_end", null).SetPriority(7);		
	}	

	
}
