using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Bombe;

public class LevelSelectScene : Disposer {

	public Button upArrow;
	public Button downArrow;

	// Public array to manage visible level sections
	public GameObject[] m_levelSections;
	public Animator mapScene;

	protected Image[,,] _shellButtons;
	protected Image[,] _buttons;

	public bool allowUserClicks = true;

	public Signal<ShellButton> shellTapped { get; protected set; }
	public Signal<LevelSelectButton> levelTapped { get; protected set; }
	public Signal<int> arriveDestination { get; protected set; }
	public Signal<int,int> startTransition { get; protected set; }
	
	public int currentSelection
	{
		get { return _currentSection; }
	}
	
	public LevelSelectButton lastLevelUnlocked { get; protected set; }
	public bool animating { get; protected set; }
	
	protected int _currentSection = 1;
	protected ScriptRunner _script = new ScriptRunner();

	public LevelSelectScene()
	{
		shellTapped = new Signal<ShellButton>();
		levelTapped = new Signal<LevelSelectButton>();
		arriveDestination = new Signal<int>();
		startTransition = new Signal<int,int>();

		_buttons = new Image[3,5];
		_shellButtons = new Image[3,5,3];
	}

	void Start()
	{
		GlobalSystems.Get<DojoSystem>().SetDojo(false);
		
		if (upArrow != null)
		{
			upArrow.onClick.AddListener(UpButtonPressed);
		}
		if (downArrow != null)
		{
			downArrow.onClick.AddListener(DownButtonPressed);
		}
		
		List<ShellButton> disableList = new List<ShellButton>();
		List<LevelSelectButton> levelDisableList = new List<LevelSelectButton>();

		GlobalSession data = GlobalSystems.Get<SessionSystem>().saved;
		Debug.Log("Saved?" + (data != null));
		Debug.Log(data);
		
		bool ready = true;
		for (int m = 0; m < m_levelSections.Length; m++)
		{
			GameObject o = m_levelSections[m];

			int i = m + 1;

			// Iterate through Row-A
			for (int j = 0; j < 5; j++)
			{
				int index = j + 1;

				string id = string.Format("Level{0}-{1}", i, index);

				Transform button = o.transform.FindChild("Level1-" + index);

				int rating = data.GetRating(id);
				
				_buttons [m,j] = button.GetComponent<Image>();
				
				// Shell Logic
				for (int sh = 0; sh < 3; sh++)
				{
					Transform p = button.FindChild("Shell_" + (sh + 1));

					{
						bool playerHasRating = data.HasRatingInSlot(id, sh);
						
						Image image = p.GetComponent<Image>();
						image.color = new Color(1f, 1f, 1f, ready && playerHasRating ? 1f : 0f);
						
						_shellButtons [m,j,sh] = image;
						
						if (ready)
						{
							ShellButton shellButton = p.gameObject.AddComponent<ShellButton>();
							shellButton.isUnlocked = playerHasRating;
							shellButton.levelName = id;
							shellButton.index = sh;
							Connect( shellButton.clicked, shellTapped.Emit );
						}
					}
				}

				LevelSelectButton levelButton = button.gameObject.AddComponent<LevelSelectButton>();
				levelButton.levelName = id;
				
				levelButton.isUnlocked = ready;
				Connect<LevelSelectButton>( levelButton.clicked, OnLevelTapped );
				
				// Make the LevelSelectButtons interactable
				if (ready)
				{
					lastLevelUnlocked = levelButton;
					
					button.GetComponent<Image>().material = null;
					
					button.FindChild("GreenOverlay").gameObject.SetActive(false);

					if (j == 4)
					{
						Debug.Log("Level"+i+"-"+index+" count is "+data.GetPlayCount("Level"+i+"-"+index));
						if (data.GetPlayCount("Level"+i+"-"+index) > 0)
						{	
							Transform bossTransform = button.FindChild("Boss");
							Debug.Log(bossTransform);
							if (bossTransform != null)
							{
								bossTransform.gameObject.SetActive(true);
							}
						}
					}

					ready = (data.GetPlayCount(id) > 0);
				}
				else
				{
					ready = false;
				}
			}


			// Bring the LevelSection out of view
			o.GetComponent<CanvasGroup>().alpha = 0f;
			o.GetComponent<Animator>().Play("out", 0, 1f);

			o.SetActive(false);
		}

		int saveLevelPlayCount = GlobalSystems.Get<SessionSystem>().saved.GetPlayCount("LevelSelectScene");
		bool isSaveFirstLevel = (saveLevelPlayCount == 0);
					
		int saveLastLevel = GlobalSystems.Get<SessionSystem>().saved.lastLevel;			// if you completed the level, it will set to the level you played
		int saveLastLevelStarted = GlobalSystems.Get<SessionSystem>().saved.lastLevelStarted;	// if you aborted a level, this setting will not change
		
		string saveLastLevelString = StringLookup.GetName(saveLastLevel);
		string saveLastLevelStartedString = StringLookup.GetName(saveLastLevelStarted);
		bool saveAbortedLevel = !(saveLastLevel == saveLastLevelStarted);
		string saveSettingString = saveAbortedLevel ? saveLastLevelStartedString : saveLastLevelString;
		
		Debug.Log("Last level: "+saveSettingString);
		Debug.Log("Level aborted? "+saveAbortedLevel);

		int startingMapSection = 0;
		if (!String.IsNullOrEmpty(saveSettingString))
		{
			string[] levelSplit = saveSettingString.Replace("Level", string.Empty).Split(new char[] {'-'});
			if (levelSplit.Length > 1)
			{
				startingMapSection = (int.Parse(levelSplit[0]) - 1);
				
				// Cue up the next level if we completed the episode
				if (levelSplit[1] == "5" && !saveAbortedLevel)
				{
					startingMapSection++;
				}
				
				startingMapSection = Mathf.Clamp(startingMapSection, 0, 2);
			}
		}

		if (isSaveFirstLevel)
		{
			startingMapSection = 1;
		}
		
		if (startingMapSection == _currentSection && _currentSection == 1)
		{
			ChangeLevelSection(-1, 1f);
		}
				
		int direction = startingMapSection - _currentSection;
		int directionNorm = Mathf.RoundToInt(Mathf.Sign(direction));
		
		while (_currentSection != startingMapSection)
		{
			ChangeLevelSection(directionNorm, 1f);
		}

		OmnitureRequest.TrackState("Mode_Level_Selection_Screen", new string[] {
			"siteSection", "Adventure",
		});
	}
	
	void Update () {
		// Just move to Mode Selection when escape key is pressed
#if UNITY_STANDALONE
		if (Input.GetKeyDown (KeyCode.Escape)) {
			Preloader.Goto("ModeSelectScene");
		}
	
#endif

		// Update the script if it's running
		if (_script.running)
		{
			_script.Update(Time.deltaTime, gameObject);
		}
	}
	
	public void UpButtonPressed () {
		if (allowUserClicks) {
			ChangeLevelSection(1);
		}
	}
	
	public void DownButtonPressed () {
		if (allowUserClicks) {
			ChangeLevelSection(-1);
		}
	}

	protected void OnLevelTapped( LevelSelectButton button )
	{
		if (allowUserClicks) {
			levelTapped.Emit(button);
		}
	}
	
	protected void OnSwiped( float direction )
	{
		if (!animating && allowUserClicks) {
			int dir = Mathf.RoundToInt(direction);
			ChangeLevelSection(dir);
		}
	}
	
	public void ChangeLevelSection(int dir, float normalizedTime = 0)
	{
		int oldSelection = _currentSection;
		
		int newSelection = Mathf.Clamp(_currentSection + dir, 0, m_levelSections.Length - 1);
		
		if (animating)
		{
			return;
		}

		if (oldSelection != newSelection)
		{
			Animator oldAnimator = m_levelSections[oldSelection].GetComponent<Animator>();
			Animator newAnimator = m_levelSections[newSelection].GetComponent<Animator>();

			string transitionName = "World" + (oldSelection + 1) + "_to_World" + (newSelection + 1);

			newAnimator.gameObject.SetActive(true);
			
			if (normalizedTime == 0)
			{
				Sequence seq = new Sequence();
				
				seq.Add(new Parallel(new Sequence(
						new Parallel(new Sequence(new Delay(0.6f), new AlphaTo(oldAnimator.GetComponent<CanvasGroup>(), 0f, 0.3f)),
								new PlayAnimation(oldAnimator, "out")),
						new PlayAnimation(mapScene, transitionName, 0),
						new Parallel(new Sequence(new Delay(0.1f), new AlphaTo(newAnimator.GetComponent<CanvasGroup>(), 1f, 0.1f)),
								new PlayAnimation(newAnimator, "in")))));

				upArrow.gameObject.SetActive(false);
				downArrow.gameObject.SetActive(false);

				seq.Add(new CallFunction(()=>
				{
					m_levelSections[oldSelection].SetActive(false);
					OnAnimationCompleted();
				}));

				animating = true;
				_script.Run(seq);
				startTransition.Emit(newSelection, dir);
			}
			else
			{							
				oldAnimator.Play("out", 0, normalizedTime);
				newAnimator.Play("in", 0, normalizedTime);
				mapScene.Play(transitionName, 0, normalizedTime);
				newAnimator.GetComponent<CanvasGroup>().alpha = 1f;

				upArrow.gameObject.SetActive(newSelection < m_levelSections.Length - 1);
				downArrow.gameObject.SetActive(newSelection > 0);
			}
			
			_currentSection = newSelection;
		}
	}

	public RectTransform GetButtonTransform( int level )
	{
		return _buttons[ _currentSection, level ].transform as RectTransform;
	}

	public RectTransform GetShellTransform( int level, int shell )
	{
		return _shellButtons[ _currentSection, level, shell ].transform as RectTransform;
	}

	protected void OnAnimationCompleted()
	{
		animating = false;
		upArrow.gameObject.SetActive(_currentSection < m_levelSections.Length - 1);
		downArrow.gameObject.SetActive(_currentSection > 0);

		arriveDestination.Emit( _currentSection );
	}

}
