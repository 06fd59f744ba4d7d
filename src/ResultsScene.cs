/*
 * Runs the end-of-level results screen. Awake loads the narration clips and collects newly
 * unlocked achievements, and Start uses both. Start shows the played character, uses the last
 * frame capture as the background, and builds two step lists: soundSequence for voice lines and
 * shell/award pops, and commandSequence for panel entrances driven by Animator bools. Both lists
 * run inside one Parallel, followed by the looping reminder from GetInactivity. The button
 * handlers GoHome, ReplayLevel and NextLevel all go through ChangeLevel, which maps challenge
 * names to story levels and waits for the button sound before loading.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System.Collections;
using Bombe;
using LANNEVAN.Sound;
using System.Collections.Generic;

public class ResultsScene : MonoBehaviour {
	/// <summary>
	/// Must be assigned in the inspector; when it is null, Awake skips SetupSounds, and every later
	/// sounds.GetSound call in Start has nothing to read from.
	/// </summary>
	public SndMan sounds;
	/// <summary>
	/// ChangeLevelCoroutine polls this source and delays the scene change until it stops playing;
	/// when it is null, the scene changes at once.
	/// </summary>
	public AudioSource m_playButtonAudioSource;

	/// <summary>
	/// Animators keyed by the scene object names found in Start; the step lambdas look them up by
	/// those keys, such as "Shell_"+n and "Award_"+n, so the names must match exactly.
	/// </summary>
	private Dictionary<string, Animator> _animators = new Dictionary<string, Animator>();
	/// <summary>
	/// Filled in Awake and read in Start. Unity calls Awake before Start on the same object, so
	/// this array is set before Start uses its Length.
	/// </summary>
	protected string[] _newlyUnlockedAchievements;

	public Image m_resultsBG;
	public GameObject m_turtles;
	public AchievementManifest m_manifest;
	/// <summary>
	/// Its Press call is part of the tap-the-shell prompt and is also handed to each ResultsItem
	/// attached to an award.
	/// </summary>
	public CanvasTutorialHandResultsScreen m_hand;

	#region MonoBehaviour
	public void Awake() {
		if(sounds != null) {
			SetupSounds();
		} else {
			Debug.LogWarning("SOUNDS ARE NOT INITIALIZING BECAUSE THE \"sounds\" PROPERTY IS NOT SET.");
		}
		
		// Collects the achievements unlocked by the session that just ended. Only the first five
		// get an Award slot in Start.
		_newlyUnlockedAchievements = GlobalSystems.Get<AchievementSystem>().TestNewAchievements();

		for(int i = 0; i < _newlyUnlockedAchievements.Length; i++) {
			Debug.Log("UNLOCKED ACHIEVEMENT: "+_newlyUnlockedAchievements[i]);
		}
	}
	void Update() {
		// Escape always returns to LevelSelectScene, even in challenge mode, where GoHome would go
		// to DojoSelectScene instead.
		if(Input.GetKeyDown(KeyCode.Escape)) {
			Preloader.Goto("LevelSelectScene");
		}
	}
	#endregion // MonoBehaviour

	protected void SetupSounds(){
		Debug.Log ("setting up sounds");
		// Every voice clip below is registered under a key. Start later fetches clips only by
		// these keys, so renaming a key here breaks the matching GetSound call.
		sounds.CreateChannel ("vo", 1); 


		sounds.LoadLocalized("ResultsScreen/ResultsScreen_104", "results_newHighscore").SetPriority (2);
		sounds.LoadLocalized("ResultsScreen/ResultsScreen_023", "results_dojoIntro").SetPriority (0);
		// results_intro and results_scoreIntro load the same asset under two keys; Start plays
		// only results_intro.
		sounds.LoadLocalized("ResultsScreen/ResultsScreen_93", "results_intro").SetPriority (1);
		// The three shell-count keys are built as "results_"+rating+"-shell" in Start, so they
		// must stay named 1-shell, 2-shell and 3-shell.
		sounds.LoadLocalized("ResultsScreen/ResultsScreen_97", "results_1-shell").SetPriority (4);
		sounds.LoadLocalized("ResultsScreen/ResultsScreen_98", "results_2-shell").SetPriority (5);
		sounds.LoadLocalized("ResultsScreen/ResultsScreen_99", "results_3-shell").SetPriority (6);
		sounds.LoadLocalized("ResultsScreen/ResultsScreen_102", "results_backToMapChallenge").SetPriority (0);
		sounds.LoadLocalized("ResultsScreen/ResultsScreen_038", "results_backToMapMission").SetPriority (7);
		sounds.LoadLocalized("ResultsScreen/ResultsScreen_103", "results_playAgainDojo").SetPriority (8);
		sounds.LoadLocalized("ResultsScreen/ResultsScreen_039", "results_playAgainStory").SetPriority (8);
		sounds.LoadLocalized("ResultsScreen/ResultsScreen_041", "results_tapPlay").SetPriority (0);
		sounds.LoadLocalized("ResultsScreen/ResultsScreen_002", "results_introGeneric").SetPriority (0);
		sounds.LoadLocalized("ResultsScreen/ResultsScreen_019", "results_completeSewers").SetPriority (0);
		sounds.LoadLocalized("ResultsScreen/ResultsScreen_020", "results_completeStreets").SetPriority (0);
		sounds.LoadLocalized("ResultsScreen/ResultsScreen_021", "results_completeTCRI").SetPriority (0);
		sounds.LoadLocalized("ResultsScreen/ResultsScreen_93", "results_scoreIntro").SetPriority (0);
		sounds.LoadLocalized("ResultsScreen/ResultsScreen_026", "results_scoreOutro").SetPriority (0);
		sounds.LoadLocalized("ResultsScreen/ResultsScreen_029", "results_tapShellPromptFull").SetPriority (0);
		sounds.LoadLocalized("ResultsScreen/ResultsScreen_110", "results_tapShellPromptNotFull").SetPriority (0);
		sounds.LoadLocalized("ResultsScreen/ResultsScreen_034", "results_collectibleIntro").SetPriority (0);
		sounds.LoadLocalized("GameplayFeedback/GameplayFeedback_24", "results_collectibleOutro").SetPriority (0);
		sounds.LoadLocalized("ResultsScreen/ResultsScreen_036", "results_collectibleOutro2").SetPriority (0);
		sounds.LoadLocalized("ResultsScreen/ResultsScreen_044", "results_final").SetPriority (0);
	}

	public void Start () {
		var session = GlobalSystems.Get<SessionSystem>();
		// The rating is read from session.lastLevel. The level name used later for the voice
		// switch and the final-level check comes from session.saved.lastLevel instead.
		var rating = session.saved.GetRating(session.lastLevel);

		if(session.lastSession != null){
			// Activates one child of m_turtles named after the character played; an unknown name
			// falls back to "Leo". When lastSession is null, no character child is activated.
			switch(session.lastSession.characterPlayedAs) {
			case "leo":
				m_turtles.transform.FindChild("Leo").gameObject.SetActive(true);
				break;
			case "mikey":
				m_turtles.transform.FindChild("Mikey").gameObject.SetActive(true);
				break;
			case "raph":
				m_turtles.transform.FindChild("Raph").gameObject.SetActive(true);
				break;
			case "donnie":
				m_turtles.transform.FindChild("Donnie").gameObject.SetActive(true);
				break;
			default:
				m_turtles.transform.FindChild("Leo").gameObject.SetActive(true);
				break;
			}
		}

		if(GameObject.Find("AwardsPanel") != null) {
			// Sizes the awards panel to the number of new achievements before it animates in.
			GameObject.Find("AwardsPanel").GetComponent<ResultsAwardsPanel>().SetSize(_newlyUnlockedAchievements.Length);
		}

		// GameObject.Find returns only active objects, so every name below must exist and be
		// active in the scene when Start runs. Dictionary.Add throws on a duplicate key, which is
		// fine because Start runs once.
		_animators.Add("Turtle", GameObject.Find("Turtle").GetComponent<Animator>());
		
		_animators.Add("Panel_1", GameObject.Find("Panel_1").GetComponent<Animator>());
		_animators.Add("Shell_1", GameObject.Find("Shell_1").GetComponent<Animator>());
		_animators.Add("Shell_2", GameObject.Find("Shell_2").GetComponent<Animator>());
		_animators.Add("Shell_3", GameObject.Find("Shell_3").GetComponent<Animator>());

		_animators.Add("Panel_2", GameObject.Find("Panel_2").GetComponent<Animator>());
		_animators.Add("Award_1", GameObject.Find("Award_1").GetComponent<Animator>());
		_animators.Add("Award_2", GameObject.Find("Award_2").GetComponent<Animator>());
		_animators.Add("Award_3", GameObject.Find("Award_3").GetComponent<Animator>());
		_animators.Add("Award_4", GameObject.Find("Award_4").GetComponent<Animator>());
		_animators.Add("Award_5", GameObject.Find("Award_5").GetComponent<Animator>());
		_animators.Add("Panel_3", GameObject.Find("Panel_3").GetComponent<Animator>());

		_animators.Add("PanelDojo", GameObject.Find("PanelDojo").GetComponent<Animator>());
		_animators.Add("PanelDojo_HighScore", GameObject.Find("PanelDojo_HighScore").GetComponent<Animator>());


		// The added Script component runs the combined action tree at the end of Start, and its
		// DestroyOnComplete call is chained on when it is created.
		var script = gameObject.AddComponent<Script>().UseFixedUpdate().DestroyOnComplete();

		var commandSequence = new Sequence();
		var soundSequence = new Sequence();

        if (GlobalSystems.Get<DojoSystem>().isDojo._){
			// In challenge mode, the dojo intro plays only for a non-zero score; story mode always
			// begins with the generic intro.
			if(session.lastSession.score > 0){
				soundSequence.Add (new PlaySndMan(sounds.GetSound("results_dojoIntro"),1f,false));
			}
		}else{

			soundSequence.Add (new PlaySndMan(sounds.GetSound("results_introGeneric"),1f,false));
		}


		var levelName = session.saved.GetLevelName(session.saved.lastLevel);
		// Loads the voice line for the level just finished, plus clips under keys shell1 to shell3
		// that the shell buttons play when clicked. Every case except the challenge ones loads
		// those three keys at priority 20.
		switch(levelName) {
		case "Level1-1":

			sounds.LoadLocalized("ResultsScreen/ResultsScreen_004","results_complete1_1").SetPriority (0);
			sounds.LoadLocalized("StoryMap/StoryMap_021","shell1").SetPriority (20);
			sounds.LoadLocalized("StoryMap/StoryMap_022","shell2").SetPriority (20);
			sounds.LoadLocalized("StoryMap/StoryMap_023","shell3").SetPriority (20);

			soundSequence.Add (new PlaySndMan(sounds.GetSound("results_complete1_1"),1f,false));
			break;
		case "Level1-2":

			sounds.LoadLocalized("ResultsScreen/ResultsScreen_005","results_complete1_2").SetPriority (0);
			sounds.LoadLocalized("StoryMap/StoryMap_021","shell1").SetPriority (20);
			sounds.LoadLocalized("StoryMap/StoryMap_026","shell2").SetPriority (20);
			sounds.LoadLocalized("StoryMap/StoryMap_027","shell3").SetPriority (20);
			soundSequence.Add (new PlaySndMan(sounds.GetSound("results_complete1_2"),1f,false));
			break;
		case "Level1-3":

			sounds.LoadLocalized("ResultsScreen/ResultsScreen_006","results_complete1_3").SetPriority (0);
			sounds.LoadLocalized("StoryMap/StoryMap_021","shell1").SetPriority (20);
			sounds.LoadLocalized("StoryMap/StoryMap_030_alt","shell2").SetPriority (20);
			sounds.LoadLocalized("StoryMap/StoryMap_031","shell3").SetPriority (20);
			soundSequence.Add (new PlaySndMan(sounds.GetSound("results_complete1_3"),1f,false));
			break;
		case "DojoPipe":
			// Challenge levels reuse a story level's completion key, choosing the clip by score: a
			// score of 0 loads the Banter clip, anything else loads the story line. No shell clips
			// are loaded for these.
			if(session.lastSession.score == 0){
				sounds.LoadLocalized("Banter/Banter_019","results_complete1_3").SetPriority (0);
			}else{
				sounds.LoadLocalized("ResultsScreen/ResultsScreen_006","results_complete1_3").SetPriority (0);
			}
			soundSequence.Add (new PlaySndMan(sounds.GetSound("results_complete1_3"),1f,false));
			break;

		case "Level1-4":

			sounds.LoadLocalized("ResultsScreen/ResultsScreen_007","results_complete1_4").SetPriority (0);
			sounds.LoadLocalized("StoryMap/StoryMap_021","shell1").SetPriority (20);
			sounds.LoadLocalized("StoryMap/StoryMap_022","shell2").SetPriority (20);
			sounds.LoadLocalized("StoryMap/StoryMap_035","shell3").SetPriority (20);
			soundSequence.Add (new PlaySndMan(sounds.GetSound("results_complete1_4"),1f,false));
			break;
		case "Level1-5":

			sounds.LoadLocalized("ResultsScreen/ResultsScreen_008","results_complete1_5").SetPriority (0);
			sounds.LoadLocalized("StoryMap/StoryMap_021","shell1").SetPriority (20);
			sounds.LoadLocalized("StoryMap/StoryMap_022","shell2").SetPriority (20);
			sounds.LoadLocalized("StoryMap/StoryMap_027","shell3").SetPriority (20);
			soundSequence.Add (new PlaySndMan(sounds.GetSound("results_complete1_5"),1f,false));

			// The last level of each world adds a second line for finishing that whole area after
			// the level line.
			soundSequence.Add (new PlaySndMan(sounds.GetSound("results_completeSewers"),1f,false));

			break;
		case "Level2-1":
			sounds.LoadLocalized("ResultsScreen/ResultsScreen_009","results_complete2_1").SetPriority (0);
			sounds.LoadLocalized("StoryMap/StoryMap_021","shell1").SetPriority (20);
			sounds.LoadLocalized("StoryMap/StoryMap_043","shell2").SetPriority (20);
			sounds.LoadLocalized("StoryMap/StoryMap_044","shell3").SetPriority (20);
			soundSequence.Add (new PlaySndMan(sounds.GetSound("results_complete2_1"),1f,false));
			break;
		case "Level2-2":

			sounds.LoadLocalized("ResultsScreen/ResultsScreen_010","results_complete2_2").SetPriority (0);
			sounds.LoadLocalized("StoryMap/StoryMap_021","shell1").SetPriority (20);
			sounds.LoadLocalized("StoryMap/StoryMap_047","shell2").SetPriority (20);
			sounds.LoadLocalized("StoryMap/StoryMap_048","shell3").SetPriority (20);
			soundSequence.Add (new PlaySndMan(sounds.GetSound("results_complete2_2"),1f,false));
			break;
		case "Level2-3":

			sounds.LoadLocalized("ResultsScreen/ResultsScreen_011","results_complete2_3").SetPriority (0);
			sounds.LoadLocalized("StoryMap/StoryMap_021","shell1").SetPriority (20);
			sounds.LoadLocalized("StoryMap/StoryMap_051","shell2").SetPriority (20);
			sounds.LoadLocalized("StoryMap/StoryMap_069","shell3").SetPriority (20);
			soundSequence.Add (new PlaySndMan(sounds.GetSound("results_complete2_3"),1f,false));
			break;
		case "DojoPizza":
			if(session.lastSession.score == 0){
				sounds.LoadLocalized("Banter/Banter_019","results_complete2_3").SetPriority (0);
			}else{
				sounds.LoadLocalized("ResultsScreen/ResultsScreen_011","results_complete2_3").SetPriority (0);
			}
			soundSequence.Add (new PlaySndMan(sounds.GetSound("results_complete2_3"),1f,false));
			break;
		case "Level2-4":

			sounds.LoadLocalized("ResultsScreen/ResultsScreen_012","results_complete2_4").SetPriority (0);
			sounds.LoadLocalized("StoryMap/StoryMap_021","shell1").SetPriority (20);
			sounds.LoadLocalized("StoryMap/StoryMap_055","shell2").SetPriority (20);
			sounds.LoadLocalized("StoryMap/StoryMap_056","shell3").SetPriority (20);
			soundSequence.Add (new PlaySndMan(sounds.GetSound("results_complete2_4"),1f,false));
			break;
		case "Level2-5":

			sounds.LoadLocalized("ResultsScreen/ResultsScreen_013","results_complete2_5").SetPriority (0);
			sounds.LoadLocalized("StoryMap/StoryMap_021","shell1").SetPriority (20);
			sounds.LoadLocalized("StoryMap/StoryMap_026","shell2").SetPriority (20);
			sounds.LoadLocalized("StoryMap/StoryMap_035","shell3").SetPriority (20);
			soundSequence.Add (new PlaySndMan(sounds.GetSound("results_complete2_5"),1f,false));
			soundSequence.Add (new PlaySndMan(sounds.GetSound("results_completeStreets"),1f,false));
			break;
		case "Level3-1":

			sounds.LoadLocalized("ResultsScreen/ResultsScreen_014","results_complete3_1").SetPriority (0);
			sounds.LoadLocalized("StoryMap/StoryMap_021","shell1").SetPriority (20);
			sounds.LoadLocalized("StoryMap/StoryMap_064","shell2").SetPriority (20);
			sounds.LoadLocalized("StoryMap/StoryMap_065","shell3").SetPriority (20);
			soundSequence.Add (new PlaySndMan(sounds.GetSound("results_complete3_1"),1f,false));
			break;
		case "Level3-2":

			sounds.LoadLocalized("ResultsScreen/ResultsScreen_015","results_complete3_2").SetPriority (0);
			sounds.LoadLocalized("StoryMap/StoryMap_021","shell1").SetPriority (20);
			sounds.LoadLocalized("StoryMap/StoryMap_068","shell2").SetPriority (20);
			sounds.LoadLocalized("StoryMap/StoryMap_069","shell3").SetPriority (20);
			soundSequence.Add (new PlaySndMan(sounds.GetSound("results_complete3_2"),1f,false));
			break;
		case "Level3-3":

			sounds.LoadLocalized("ResultsScreen/ResultsScreen_016","results_complete3_3").SetPriority (0);
			sounds.LoadLocalized("StoryMap/StoryMap_021","shell1").SetPriority (20);
			sounds.LoadLocalized("StoryMap/StoryMap_030_alt","shell2").SetPriority (20);
			sounds.LoadLocalized("StoryMap/StoryMap_073","shell3").SetPriority (20);
			soundSequence.Add (new PlaySndMan(sounds.GetSound("results_complete3_3"),1f,false));
			break;
		case "DojoHack":
			if(session.lastSession.score == 0){
				sounds.LoadLocalized("Banter/Banter_019","results_complete3_3").SetPriority (0);
			}else{
				sounds.LoadLocalized("ResultsScreen/ResultsScreen_016","results_complete3_3").SetPriority (0);
			}
			soundSequence.Add (new PlaySndMan(sounds.GetSound("results_complete3_3"),1f,false));
			break;
		case "Level3-4":

			sounds.LoadLocalized("ResultsScreen/ResultsScreen_017","results_complete3_4").SetPriority (0);
			sounds.LoadLocalized("StoryMap/StoryMap_021","shell1").SetPriority (20);
			sounds.LoadLocalized("StoryMap/StoryMap_076","shell2").SetPriority (20);
			sounds.LoadLocalized("StoryMap/StoryMap_077","shell3").SetPriority (20);
			soundSequence.Add (new PlaySndMan(sounds.GetSound("results_complete3_4"),1f,false));
			break;
		case "Level3-5":

			sounds.LoadLocalized("ResultsScreen/ResultsScreen_018","results_complete3_5").SetPriority (0);
			sounds.LoadLocalized("StoryMap/StoryMap_021","shell1").SetPriority (20);
			sounds.LoadLocalized("StoryMap/StoryMap_043","shell2").SetPriority (20);
			sounds.LoadLocalized("StoryMap/StoryMap_035","shell3").SetPriority (20);
			soundSequence.Add (new PlaySndMan(sounds.GetSound("results_complete3_5"),1f,false));

			soundSequence.Add (new PlaySndMan(sounds.GetSound("results_completeTCRI"),1f,false));
			break;
		// This challenge level and any unlisted level add no level-specific line.
		case "DojoSliceAThon":
			break;
		default:
			break;
		}

		//load the background for the current game.
		var screenCap = GlobalSystems.Get<ScreenCapSystem>().output;
		if(screenCap != null) {
			Debug.Log("Screen cap not null");
			// Turns the captured texture into a full-size sprite with a centred pivot and shows it
			// in place of the background image.
			var newSprite = Sprite.Create(screenCap, new Rect(0,0,screenCap.width, screenCap.height), new Vector2(0.5f, 0.5f));
			m_resultsBG.overrideSprite = newSprite;

			var newSize = m_resultsBG.rectTransform.sizeDelta;
			var ratio = (float)screenCap.width/(float)screenCap.height;
			// Keeps the current height and sets the width from the capture's aspect ratio; a
			// 1920x1080 capture at height 600 gives width 600*1920/1080, about 1067.
			m_resultsBG.rectTransform.sizeDelta = new Vector2(newSize.y * ratio, newSize.y);
		}

		if(session.lastSession.score > 0){
			soundSequence.Add (new PlaySndMan(sounds.GetSound("results_intro"),1f,false));
		}
		if(!GlobalSystems.Get<DojoSystem>().isDojo._){
			var shellParallel = new Parallel();
			if(!GlobalSystems.Get<DojoSystem>().isDojo._){
				// A rating of 0 gets no shell line. A rating of 2 plays key "results_2-shell",
				// loaded in SetupSounds.
				if(rating !=0){
					shellParallel.Add (new PlaySndMan(sounds.GetSound("results_"+rating+"-shell" ),1f,false));
				}
			}


			var nextSeq = new Sequence();
			for(int i = 0; i < 3; i++) {
				var localI = i;

				// Each shell slot gets a fresh button from Resources. SetParent keeps world
				// position by default, so the child's local position and scale are reset to sit on
				// the shell.
				var button = (GameObject.Instantiate(Resources.Load("ResultsShellButton")) as GameObject);
				button.transform.SetParent(_animators["Shell_"+(i+1)].transform);
				// GetChild(0) must be the button just added, so each Shell object is expected to
				// have no other children before this loop.
				_animators["Shell_"+(i+1)].transform.GetChild(0).transform.localPosition = Vector3.zero;
				_animators["Shell_"+(i+1)].transform.GetChild(0).transform.localScale = Vector3.one;
				// localI is a per-iteration copy; capturing i directly would leave all three
				// listeners reading the loop's final value of 3 and playing "shell4".
				_animators["Shell_"+(i+1)].transform.GetChild(0).gameObject.GetComponent<Button>().onClick.AddListener(()=>{
					// Plays through the SndMan on the main camera, not the sounds field, under the
					// shell1 to shell3 keys loaded in the level switch.
					Camera.main.GetComponent<SndMan>().Play("shell"+(localI+1),1);
				});

				GlobalSession savedSession = GlobalSystems.Get<SessionSystem>().saved;
				var earnedRating = savedSession.HasRatingInSlot(session.lastLevel, localI);
				// Only shells whose slot has been earned get a pop step, spaced 0.25 s apart. With
				// slots 0 and 2 earned, Shell_1 pops, then after the delay Shell_3 pops.
				if(earnedRating){
					nextSeq.Add(new CallFunction(()=>{
						_animators["Shell_"+(localI+1)].Play("pop_Start");
					}));
					nextSeq.Add(new Delay(0.25f));
				}
			}

			// The pops are in the same Parallel as the shell-count line, so the pops happen
			// alongside that narration.
			shellParallel.Add(nextSeq);
			soundSequence.Add(shellParallel);

		}else if(GlobalSystems.Get<DojoSystem>().isDojo._&&(session.lastSession!=null&&session.lastSession.score!=0)&&session.lastSession.score>=session.saved.GetHighScore(session.lastLevel)){
			soundSequence.Add (new PlaySndMan(sounds.GetSound("results_newHighscore"),1f,false));
		}

		// With new achievements, the intro line goes first in soundSequence; then both outro lines
		// and the award pops are placed in one Parallel.
		if(_newlyUnlockedAchievements.Length > 0) {
			var parallel = new Parallel();
			var nextSeq = new Sequence();
			soundSequence.Add (new PlaySndMan(sounds.GetSound("results_collectibleIntro"),1f,false));
			parallel.Add(new PlaySndMan(sounds.GetSound("results_collectibleOutro"),1f,false));

			parallel.Add (new PlaySndMan(sounds.GetSound("results_collectibleOutro2"),1f,false));


			for(int i = 0; i < _newlyUnlockedAchievements.Length; i++) {
				var localI = i;
				// Only five Award objects exist, so indices above 4 stop the loop; a sixth or
				// later achievement gets no pop.
				if(i > 4) break;
				nextSeq.Add(new CallFunction(()=>{
					_animators["Award_"+(localI+1)].Play("pop_Start");
				}));
				nextSeq.Add (new Delay(0.25f));

			}

			parallel.Add(nextSeq);
			soundSequence.Add(parallel);

		}
		if(!GlobalSystems.Get<DojoSystem>().isDojo._){
			// Throbs the first child of Panel_1, triggers the hand press, and pops every earned
			// shell again while the tap prompt plays. A full 3-shell rating picks the Full prompt;
			// any other rating picks NotFull.
			soundSequence.Add(new Parallel(new CallFunction(()=>{
				GameObject.Find("Panel_1").transform.GetChild(0).GetComponent<UIThrob>().Play();
				m_hand.Press(1f);
				for(int i = 0; i < 3; i++) {
					var localI = i;
					GlobalSession savedSession = GlobalSystems.Get<SessionSystem>().saved;
					var earnedRating = savedSession.HasRatingInSlot(session.lastLevel, localI);
					if(earnedRating){
						_animators["Shell_"+(localI+1)].Play("pop_Start");
					}
				}
			}), new PlaySndMan(sounds.GetSound(rating!=3?"results_tapShellPromptNotFull":"results_tapShellPromptFull"),1f,false)));

		}

		var levelDone = session.saved.GetLevelName(session.saved.lastLevel);

		// Level3-5 is treated as the final level: it gets the final line in place of the
		// tap-to-play prompt, and it skips the back-to-map and play-again prompts below.
		bool isLastLevelOfDemo = levelDone=="Level3-5";

		if (!GlobalSystems.Get<DojoSystem>().isDojo._) {
			if(isLastLevelOfDemo){
				soundSequence.Add(new Parallel(new CallFunction(()=>{
					GameObject.Find("Panel_3").transform.FindChild("NextButton").GetComponent<UIThrob>().Play();
				}), new PlaySndMan(sounds.GetSound("results_final"),1f,false)));
			}else{
				soundSequence.Add(new Parallel(new CallFunction(()=>{
					GameObject.Find("Panel_3").transform.FindChild("NextButton").GetComponent<UIThrob>().Play();
				}), new PlaySndMan(sounds.GetSound("results_tapPlay"),1f,false)));

			}
		}
		// Each prompt throbs a button and plays its line in the same Parallel. Challenge mode
		// reads the buttons from PanelDojo; story mode reads them from Panel_3.
		if(!isLastLevelOfDemo){
			soundSequence.Add(new Parallel(new CallFunction(()=>{
				GameObject.Find(GlobalSystems.Get<DojoSystem>().isDojo._?"PanelDojo":"Panel_3").transform.FindChild("GoHomeButton").GetComponent<UIThrob>().Play();
			}), new PlaySndMan(sounds.GetSound(GlobalSystems.Get<DojoSystem>().isDojo._?"results_backToMapChallenge":"results_backToMapMission"),1f,false)));
			soundSequence.Add(new Parallel(new CallFunction(()=>{
				GameObject.Find(GlobalSystems.Get<DojoSystem>().isDojo._?"PanelDojo":"Panel_3").transform.FindChild("ReplayButton").GetComponent<UIThrob>().Play();
			}), new PlaySndMan(sounds.GetSound(GlobalSystems.Get<DojoSystem>().isDojo._?"results_playAgainDojo":"results_playAgainStory"),1f,false)));
		}


		// Panel entrances: each step sets the Animator bool Proceed, with a 0.25 s delay between
		// steps. The challenge panels replace Panel_1 and Panel_3, while Panel_2 is used in both
		// modes.
		commandSequence.Add(new CallFunction(()=>{
			_animators["Turtle"].SetBool("Proceed", true);
		}));
		commandSequence.Add(new Delay(0.25f));
		if(GlobalSystems.Get<DojoSystem>().isDojo._){
			commandSequence.Add(new CallFunction(()=>{
				_animators["PanelDojo_HighScore"].SetBool("Proceed", true);
			}));

		}else{
			commandSequence.Add(new CallFunction(()=>{
				_animators["Panel_1"].SetBool("Proceed", true);
			}));

		}
		commandSequence.Add(new Delay(0.25f));

		commandSequence.Add(new CallFunction(()=>{
			_animators["Panel_2"].SetBool("Proceed", true);
		}));
		commandSequence.Add(new Delay(0.25f));
		if(GlobalSystems.Get<DojoSystem>().isDojo._){
			
			commandSequence.Add(new CallFunction(()=>{
				_animators["PanelDojo"].SetBool("Proceed", true);
			}));

		}else{
			commandSequence.Add(new CallFunction(()=>{
				_animators["Panel_3"].SetBool("Proceed", true);
			}));
		}
		commandSequence.Add(new Delay(0.25f));

		// The Proceed steps for the earned shells follow the panels, one per earned slot, using
		// the same HasRatingInSlot test as the pops.
		if(!GlobalSystems.Get<DojoSystem>().isDojo._){
			for(int i = 0; i < 3; i++) {
				var localI = i;

				GlobalSession savedSession = GlobalSystems.Get<SessionSystem>().saved;
				var earnedRating = savedSession.HasRatingInSlot(session.lastLevel, localI);
				if(earnedRating){

					commandSequence.Add(new CallFunction(()=>{
						_animators["Shell_"+(localI+1)].SetBool("Proceed", true);
					}));
					commandSequence.Add(new Delay(0.25f));
				}
			}
		}
		commandSequence.Add(new CallFunction(()=>{
			// The awards panel is looked up again when this step runs, and the step does nothing
			// if the panel is absent.
			if(GameObject.Find("AwardsPanel") != null) {
				GameObject.Find("AwardsPanel").GetComponent<Animator>().Play("AwardsPanelIn");
			}
		}));

		for(int i = 0; i < _newlyUnlockedAchievements.Length; i++) {
			var localI = i;
			if(i > 4) break;
			Debug.Log("Award_"+(localI+1));
			Sprite sprite = null;

			// Takes the first manifest entry whose name contains the achievement id as a
			// substring, so the manifest order decides which entry wins when several names contain
			// that id. The match also attaches a ResultsItem with the entry's full name.
			foreach(var data in m_manifest.achievements){
				if(data.name.Contains(_newlyUnlockedAchievements[localI])){
					sprite = data.sprite;
					_animators["Award_"+(localI+1)].gameObject.AddComponent<ResultsItem>().AddListener(m_hand, data.name, m_manifest, Camera.main.GetComponent<SndMan>());
					break;
				}
			}
			// With no matching entry, the sprite stays null and the Image is left as it is.
			if(sprite != null) {
				_animators["Award_"+(localI+1)].transform.GetComponent<Image>().enabled = true;
				_animators["Award_"+(localI+1)].transform.GetComponent<Image>().sprite = sprite;
			}



			// Only an Award whose Image is enabled gets a Proceed step, so the entrance is added
			// for matched awards.
			if(_animators["Award_"+(localI+1)].transform.GetComponent<Image>().enabled){
				commandSequence.Add(new CallFunction(()=>{
					_animators["Award_"+(localI+1)].SetBool("Proceed", true);
				}));
				commandSequence.Add(new Delay(0.25f));
			}



		}

		// As the last command step, the Button component on all five Award objects is enabled,
		// whether or not each award was filled.
		commandSequence.Add(new CallFunction(()=>{
			//enable the buttons
			for(int i = 1; i < 6; i++) {
				_animators["Award_"+(i)].GetComponent<Button>().enabled = true;
			}
		}));

		// The two step lists run together inside one Parallel; the inactivity reminder comes after
		// that Parallel.
		script.Run(new Sequence(new Parallel(soundSequence,commandSequence),GetInactivity()));

		// Logs the shell rating from the saved session, as read at the start of Start.
		Debug.LogFormat("You got a {0} shell rating!", rating);
	}

	//==public calls
	public void GoHome() {
		// Challenge mode returns to the challenge select scene; story mode returns to the level
		// map.
		if(GlobalSystems.Get<DojoSystem>().isDojo._){
			ChangeLevel("DojoSelectScene");
		}else{
			ChangeLevel("LevelSelectScene");
		}
	}

	public void ReplayLevel() {
		GlobalSession session = GlobalSystems.Get<SessionSystem>().saved;

		// Replays the saved last level by name; ChangeLevel turns a challenge name into its story
		// level scene.
		ChangeLevel(session.GetLevelName(session.lastLevel));
	}

	public void NextLevel() {
		if(GlobalSystems.Get<DojoSystem>().isDojo._){
			ChangeLevel("DojoSelectScene");
		} else {
			GlobalSession session = GlobalSystems.Get<SessionSystem>().saved;

			// Expects a name of the form Level, world number, hyphen, level number: "Level2-3"
			// becomes "2-3", which splits to world 2 and level 3. int.Parse throws FormatException
			// for any other form.
			var levelsSplit = session.GetLevelName(session.lastLevel).Replace("Level",string.Empty).Split(new char[]{'-'});
			int world = int.Parse(levelsSplit[0]);
			int level = int.Parse(levelsSplit[1]);

			// World 3 level 5 goes back to the map. Any other level 5 starts the next world's
			// first cutscene, so "Level1-5" gives "Cutscene2-1". Otherwise the next level's
			// cutscene loads, so 2-3 gives "Cutscene2-4".
			if(world == 3 && level == 5) {
			
				ChangeLevel("LevelSelectScene");
			} else if(level == 5) {
				
				ChangeLevel("Cutscene"+(world+1)+"-"+1);
			} else {
				ChangeLevel("Cutscene"+world+"-"+(level+1));
			}
		}
	}

	//Bombe.Script routines
	IAction GetInactivity() {
		// Rebuilds the same final-level test as Start, reading session.saved.lastLevel, to choose
		// which reminder to repeat.
		var session = GlobalSystems.Get<SessionSystem>();

		var levelDone = session.saved.GetLevelName(session.saved.lastLevel);


		bool isLastLevelOfDemo = levelDone=="Level3-5";

		Sequence commandSequence = new Sequence();
		// Story mode repeats the next-button prompt: the final line after Level3-5, the
		// tap-to-play line otherwise. Challenge mode repeats the back-to-map prompt on PanelDojo.
		if (!GlobalSystems.Get<DojoSystem>().isDojo._) {
			if(isLastLevelOfDemo){
				commandSequence = new Sequence(new CallFunction(()=>{
					GameObject.Find("Panel_3").transform.FindChild("NextButton").GetComponent<UIThrob>().Play();
				}), new PlaySndMan(sounds.GetSound("results_final"),1f,false));
			}else{
				commandSequence = new Sequence(new CallFunction(()=>{
					GameObject.Find("Panel_3").transform.FindChild("NextButton").GetComponent<UIThrob>().Play();
				}), new PlaySndMan(sounds.GetSound("results_tapPlay"),1f,false));
			}
		}else{
			commandSequence = new Sequence(new CallFunction(()=>{
				GameObject.Find("PanelDojo").transform.FindChild("GoHomeButton").GetComponent<UIThrob>().Play();
			}), new PlaySndMan(sounds.GetSound("results_backToMapChallenge"),1f,false));
		}

		// Waits 6 s, prompts once, waits 10 s, then passes a Sequence of the prompt and a 10 s
		// Delay to Repeat with a count of -1. The same commandSequence object is used both before
		// the Repeat and inside it.
		return new Sequence(
			new Delay(6f),
			commandSequence,
			new Delay(10f),
			new Repeat(new Sequence(commandSequence,
				new Delay(10f)),-1));
	}

	//==internals
	public void ChangeLevel(string level) {
		// Challenge scene names are swapped for the story level scenes they reuse, so replaying
		// DojoPipe loads Level1-3. Any other name passes through unchanged.
		if(level == "DojoPipe"){
			level = "Level1-3";
		}else if(level == "DojoPizza"){
			level = "Level2-3";
		}else if(level == "DojoHack" ){
			level = "Level3-3";
		}

		StartCoroutine(ChangeLevelCoroutine(m_playButtonAudioSource, level));
	}

	/// <summary>
	/// Waits at least one frame, then checks each frame until the given source stops playing, and
	/// only then calls Preloader.Goto. A null source skips the wait after that first frame.
	/// </summary>
	IEnumerator ChangeLevelCoroutine(AudioSource audioSource, string level) {
		yield return null;

		while(audioSource != null && audioSource.isPlaying) { //wait for the button sound to finish before changing the scene
			yield return null;
		}
		Preloader.Goto(level);
	}
}
