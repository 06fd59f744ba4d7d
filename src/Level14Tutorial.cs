/*
 * Sets up the Level1-4 tutorial voice lines on a single "vo" channel, which is created after the
 * base tutorial sounds are loaded.
 */
using UnityEngine;
using Bombe;

public class Level14Tutorial : TutorialSwipeSystems
{
	protected override void SetupSounds(){
		base.SetupSounds();
		sounds.CreateChannel("vo", 1, true, false);
		// Priorities run from 0 through 4 in listing order, then jump to 7 for tutorial_success,
		// the same last value Level11Tutorial uses.
		sounds.LoadLocalized("Level1-4Tutorial/Level1-4Tutorial_654", "tutorial_intro", null).SetPriority(0);		
		sounds.LoadLocalized("Level1-4Tutorial/Level1-4Tutorial_655", "tutorial_intro2", null).SetPriority(1);		
		sounds.LoadLocalized("Level1-4Tutorial/Level1-4Tutorial_656", "tutorial_tuthand1", null).SetPriority(2);		
		sounds.LoadLocalized("Level1-4Tutorial/Level1-4Tutorial_657", "tutorial_tuthand2", null).SetPriority(3);		
		sounds.LoadLocalized("Level1-4Tutorial/Level1-4Tutorial_659", "tutorial_demonstrate", null).SetPriority(4);		
		sounds.LoadLocalized("Level1-4Tutorial/Level1-4Tutorial_661", "tutorial_success", null).SetPriority(7);		
	}	
}
