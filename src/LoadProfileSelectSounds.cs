/*
 * Loads the profile select voice lines into the SndMan on this object under short keys, all on a
 * "vo" channel, and gives each one a priority. Doing this in Awake means the keys exist before any
 * Start method asks for them. The keys "areYouSure", "yes" and "no" are the ones the delete
 * confirmation menu requests.
 */
using Bombe;
using UnityEngine;
using UnityEngine.UI;
using LANNEVAN.Sound;

public class LoadProfileSelectSounds : MonoBehaviour {

	void Awake() {
		// A SndMan must already be attached to this GameObject, because this component does not
		// add one.
		var sounds = GetComponent<SndMan>();

		sounds.CreateChannel("vo");
		// The two "allBlank" lines get priority 5, most others 10 and "returnFromCreate" 20.
		sounds.LoadLocalized("ProfileSelect/ProfileSelect_001", "allBlank1", "vo").SetPriority(5);
		sounds.LoadLocalized("ProfileSelect/ProfileSelect_002", "allBlank2", "vo").SetPriority(5);
		sounds.LoadLocalized("ProfileSelect/ProfileSelect_003", "tapOnName", "vo").SetPriority(10);
		sounds.LoadLocalized("ProfileSelect/ProfileSelect_004", "createIfNoSee", "vo").SetPriority(10);
		sounds.LoadLocalized("ProfileSelect/ProfileSelect_006", "deleteIfNoSee", "vo").SetPriority(10);
		sounds.LoadLocalized("ProfileSelect/ProfileSelect_008", "tapDeleteToDelete", "vo").SetPriority(10);

		sounds.LoadLocalized("ProfileSelect/ProfileSelect_019", "areYouSure", "vo").SetPriority(10);
		sounds.LoadLocalized("ProfileSelect/ProfileSelect_020", "yes", "vo").SetPriority(10);
		sounds.LoadLocalized("ProfileSelect/ProfileSelect_021", "no", "vo").SetPriority(10);

		sounds.LoadLocalized("ProfileSelect/ProfileSelect_009", "useKeyboard", "vo").SetPriority(10);
		sounds.LoadLocalized("ProfileSelect/ProfileSelect_012", "tapDone", "vo").SetPriority(10);
		sounds.LoadLocalized("ProfileSelect/ProfileSelect_014", "tapDoneIOS", "vo").SetPriority(10);
		sounds.LoadLocalized("ProfileSelect/ProfileSelect_017", "returnFromCreate", "vo").SetPriority(20);

		sounds.LoadLocalized("TitleScreen/TitleScreen_005", "tapPlayToStart", "vo").SetPriority(10);

		Debug.Log("sounds loaded");
	}
}
