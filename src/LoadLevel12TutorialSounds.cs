/*
 * On Awake, creates a "vo" channel on this GameObject's SndMan and loads five Level1-2 tutorial
 * lines into it, all at priority 10.
 */
using UnityEngine;
using LANNEVAN.Sound;

public class LoadLevel12TutorialSounds : MonoBehaviour {

	private void Awake()
	{
		SndMan sndMan = GetComponent<SndMan>();
		// Unlike the other classes here, this passes true as the fourth argument and names the
		// channel in each load.
		sndMan.CreateChannel("vo", 1, true, true);
		sndMan.LoadLocalized("Level1-2Tutorial/Level1-2Tutorial_001", "intro", "vo")         .SetPriority( 10 );
        sndMan.LoadLocalized("Level1-2Tutorial/Level1-2Tutorial_003", "watchGreenOrbs", "vo").SetPriority( 10 );
        sndMan.LoadLocalized("Level1-2Tutorial/Level1-2Tutorial_004", "sliceGreenOrbs", "vo").SetPriority( 10 );
        sndMan.LoadLocalized("Level1-2Tutorial/Level1-2Tutorial_005", "smokeBomb", "vo")      .SetPriority( 10 );
        sndMan.LoadLocalized("Level1-2Tutorial/Level1-2Tutorial_006", "end", "vo")            .SetPriority( 10 );
		Debug.Log("sounds loaded");
	}
}
