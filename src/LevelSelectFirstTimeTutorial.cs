/*
 * Plays the level select tutorial the first time the screen is shown: a scripted run of voice
 * lines while a hand graphic is placed over the down arrow, a shell and the first level button,
 * and is faded in, clicked and faded out at each one. User clicks on the scene are blocked for the
 * whole run. completed turns true only at the end of the script, which LevelSelectController
 * watches in order to save progress and destroy this object.
 */
using UnityEngine;

public class LevelSelectFirstTimeTutorial : MonoBehaviour {
	public LevelSelectScene scene;
	public GameObject tutorialHand;

	public Bombe.Value<bool> completed { get; protected set; }

	protected LANNEVAN.Sound.SndMan _sounds;

	protected ScriptRunner _script = new ScriptRunner();

	public LevelSelectFirstTimeTutorial() {
		completed = new Bombe.Value<bool>(false);
	}

	void Start () {
		completed._ = false;

		// Blocked until the final step of the script turns them back on.
		scene.allowUserClicks = false;

		_sounds = gameObject.AddComponent<LANNEVAN.Sound.SndMan>();
		_sounds.CreateChannel("vo");
		LoadSound("02","intro1");
		LoadSound("03","intro2");
		LoadSound("04","tryGetShells");
		LoadSound("05_alt","tapArrows");
		LoadSound("06","tapShellEarn");
		LoadSound("07","tapFirstMission");

		// The hand's Animator and RectTransform are read once, and every step below reuses them.
		var anim = tutorialHand.GetComponent<Animator>();
		var rect = tutorialHand.transform as RectTransform;

		_script.Run(new Bombe.Sequence(
			new Bombe.PlaySndMan(_sounds.GetSound("intro1")),
			new Bombe.Delay(0.3f),
			new Bombe.CallFunction(()=>{
				var downRect = scene.downArrow.GetComponent<RectTransform>();
				var pos = SwitchToRectTransform(downRect, rect);
				rect.anchoredPosition = new Vector3(pos.x, pos.y, 0f);
				// Rotated 180 degrees for the arrow step; later steps reset the rotation.
				rect.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 180f));

				tutorialHand.gameObject.SetActive(true);
			}),
			new Bombe.Parallel(
				new Bombe.Sequence(
					new Bombe.PlayAnimation(anim, "CanvasHandFadeIn"),
					new Bombe.PlayAnimation(anim, "CanvasHandClick"),
					new Bombe.Delay(0.5f),
					new Bombe.CallFunction(()=>{
						// The tutorial changes the section itself, by -1 with zero time, in step
						// with the hand's click.
						scene.ChangeLevelSection(-1, 0f);
					}),
					new Bombe.PlayAnimation(anim, "CanvasHandFadeOut"),
					new Bombe.CallFunction(()=>{
						tutorialHand.gameObject.SetActive(false);
					})),
				new Bombe.PlaySndMan(_sounds.GetSound("tapArrows"))),
			new Bombe.Delay(4f),
			new Bombe.PlaySndMan(_sounds.GetSound("tryGetShells")),
			new Bombe.CallFunction(()=>{
				// Both local and world rotation are reset to undo the 180-degree turn from the
				// arrow step.
				rect.localRotation = Quaternion.identity;
				rect.rotation = Quaternion.identity;
				

				var pos = SwitchToRectTransform(scene.GetShellTransform(0, 1), rect);
				// Placed 40 units below the second shell of the first level.
				rect.anchoredPosition = new Vector3(pos.x, pos.y - 40f, 0f);

				tutorialHand.gameObject.SetActive(true);
			}),
			new Bombe.Parallel(
				new Bombe.Sequence(
					new Bombe.PlayAnimation(anim, "CanvasHandFadeIn"),
					new Bombe.PlayAnimation(anim, "CanvasHandClick"),
					new Bombe.Delay(0.5f),
					new Bombe.PlayAnimation(anim, "CanvasHandFadeOut"),
					new Bombe.CallFunction(()=>{
						tutorialHand.gameObject.SetActive(false);
					})),
				new Bombe.PlaySndMan(_sounds.GetSound("tapShellEarn"))),
			new Bombe.Delay(1f),
			new Bombe.CallFunction(()=>{
				rect.localRotation = Quaternion.identity;
				rect.rotation = Quaternion.identity;
				

				var pos = SwitchToRectTransform(scene.GetButtonTransform(0), rect);
				Debug.Log("Position: " + pos.ToString());
				rect.anchoredPosition = new Vector3(pos.x, pos.y, 0f);

				tutorialHand.gameObject.SetActive(true);
			}),
			new Bombe.Parallel(
				new Bombe.Sequence(
					new Bombe.PlayAnimation(anim, "CanvasHandFadeIn"),
					new Bombe.Delay(1f),
					new Bombe.PlayAnimation(anim, "CanvasHandClick"),
					new Bombe.Delay(1f),
					new Bombe.PlayAnimation(anim, "CanvasHandFadeOut"),
					new Bombe.CallFunction(()=>{
						tutorialHand.gameObject.SetActive(false);
					})),
				new Bombe.PlaySndMan(_sounds.GetSound("tapFirstMission"))),
			new Bombe.CallFunction(()=>{
				// Clicks are allowed again before completed is set, so the input is already live
				// when the controller reacts.
				scene.allowUserClicks = true;
				completed._ = true;
			})
			));
	}

	/// <summary>
	/// Expresses the position of from in the anchoredPosition space of to. from's world position
	/// goes to the screen with a null camera, as for an overlay canvas, and is offset by width
	/// times pivot plus xMin on each axis. The point is then converted into to's local space.
	/// </summary>
	Vector2 SwitchToRectTransform(RectTransform from, RectTransform to) {
		Vector2 localPoint;
		Vector2 fromPivotDerivedOffset = new Vector2(from.rect.width * from.pivot.x + from.rect.xMin, from.rect.height * from.pivot.y + from.rect.yMin);
		
		Vector2 screenP = RectTransformUtility.WorldToScreenPoint(null, from.position);
		screenP += fromPivotDerivedOffset;
		
		RectTransformUtility.ScreenPointToLocalPointInRectangle(to, screenP, null, out localPoint);
		
		Vector2 pivotDerivedOffset = new Vector2(to.rect.width * to.pivot.x + to.rect.xMin, to.rect.height * to.pivot.y + to.rect.yMin);
		
		// Adding to's current anchoredPosition and taking off its own pivot offset gives a value
		// that can be assigned straight to to.anchoredPosition.
		return to.anchoredPosition + localPoint - pivotDerivedOffset;
	}
	
	void Update() {
		if (_script.running) {
			_script.Update(Time.deltaTime, gameObject);
		}
	}

	protected void LoadSound(string lineNumber, string id) {
		// A "0" is put before the number, so "02" loads "StoryMap/StoryMap_002".
		_sounds.LoadLocalized("StoryMap/StoryMap_0" + lineNumber, id, "vo");
	}

	protected void OnDestroy() {
		// Hides the hand if this object is destroyed partway through the script, such as when a
		// level is tapped early.
		tutorialHand.SetActive(false);
	}
}
