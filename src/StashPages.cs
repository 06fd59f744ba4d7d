/*
 * Runs a paged stash screen whose direct children are the pages, and moves between them with slide
 * animations while keeping the arrow, tab and bottom-bar visuals matched to the current page.
 * Start goes through the manifest and marks each achievement slot as collected or not from the
 * saved session, then attaches a StashItem to it. NextPage, PreviousPage and the two tab handlers
 * each play the outgoing and incoming page animations, update _curIndex and then call UpdatePage,
 * which briefly locks the controls and sets which arrows show. LayoutTutorial only changes the
 * alpha of groups of controls, to dim them during a guided walkthrough.
 */
using UnityEngine;
using UnityEngine.UI;
using LANNEVAN.Sound;

public class StashPages : MonoBehaviour
{
	public Image m_leftButton;
	public Image m_rightButton;
	public Image m_backButton;
	public Button m_powerupButton;
	public Button m_achievementButton;
	public Animator m_bottomBtnAnimator;

	public AchievementManifest m_manifest;

	/// <summary>
	/// Index of the page now shown; NextPage and PreviousPage wrap it within 0.._count-1.
	/// </summary>
	private int _curIndex = 0;
	/// <summary>
	/// Number of pages, read from the child count in Start; every page index is a child index of
	/// this transform.
	/// </summary>
	private int _count = 0;
	public SndMan m_sndMan;


	void Start () {

		_count = transform.childCount;

		m_sndMan.CreateChannel("vo", 1, true);

		SessionSystem sessionSystem = GlobalSystems.Get<SessionSystem>();
		foreach (AchievementData achievement in m_manifest.achievements)
		{
			// Each achievement names a page (a child of this object) and an index (a child of that
			// page); the slot gets its StashItem here, before it is configured below.
			transform.GetChild(achievement.page).GetChild(achievement.index).gameObject.AddComponent<StashItem>();

			bool isCollected = false;
			if (sessionSystem.saved.CollectedAchievementOrPowerup(achievement.name))
			{
				// Collected slots have their material cleared and their tint set to opaque white;
				// uncollected slots keep whatever material and colour they were set up with.
				transform.GetChild(achievement.page).GetChild(achievement.index).GetComponent<Image>().material = null;
				transform.GetChild(achievement.page).GetChild(achievement.index).GetComponent<Image>().color = new Color(1, 1, 1, 1);
				isCollected = true;

				Debug.Log("*** Collected Achievement : " + achievement.name);

			}
			else
			{
				Debug.Log("Has not collected Achievement: " + achievement.name);
			}

			// The StashItem receives the slot position, the manifest, the sound manager and the
			// collected flag, so it can handle taps on its own.
			transform.GetChild(achievement.page).GetChild(achievement.index).GetComponent<StashItem>().AddListener(achievement.page, achievement.index, m_manifest, m_sndMan, isCollected);
		}
	}
	
	void Update () {

	}

	/// <summary>
	/// Jumps straight to the first page from any page: the outgoing page slides right and page 0
	/// slides in from the left.
	/// </summary>
	public void PowerupTabPressed()
	{
		m_powerupButton.transform.GetComponent<AudioSource>().Play();

		transform.GetChild(_curIndex).GetComponent<Animator>().Play("StashPageRight");
		_curIndex = 0;
		transform.GetChild(_curIndex).GetComponent<Animator>().Play("StashPageLeftIn");
		UpdatePage();
	}

	/// <summary>
	/// Jumps to page 1 without wrapping, so it needs at least two pages.
	/// </summary>
	public void AchievementTabPressed()
	{
		m_achievementButton.transform.GetComponent<AudioSource>().Play();

		transform.GetChild(_curIndex).GetComponent<Animator>().Play("StashPageLeft");
		_curIndex = 1;
		transform.GetChild(_curIndex).GetComponent<Animator>().Play("StashPageRightIn");
		UpdatePage();
	}

	public void UpdatePage()
	{
		// Arrows and tabs are locked at once and unlocked by the script 0.3 s later, so a second
		// press can't start another slide while one is still animating.
		m_leftButton.GetComponent<Button>().interactable = false;
		m_rightButton.GetComponent<Button>().interactable = false;
		m_powerupButton.enabled = false;
		m_achievementButton.enabled = false;
		// The script component destroys itself when its sequence finishes, so each call adds a
		// fresh one.
		var script = gameObject.AddComponent<Bombe.Script>().UseFixedUpdate(true).DestroyOnComplete(true);
		script.Run(new Bombe.Sequence(
			new Bombe.Delay(0.3f),
			new Bombe.CallFunction(()=> {
				m_leftButton.GetComponent<Button>().interactable = true;
				m_rightButton.GetComponent<Button>().interactable = true;
				m_powerupButton.enabled = true;
				m_achievementButton.enabled = true;
			})));

		// Enabling an arrow's Image sets whether it shows, and any arrow a branch doesn't touch
		// keeps its previous state. The checks run in this order, so a later match can override an
		// earlier one. With five pages: 0 hides left and shows right; 1 shows both; 2 shows left;
		// 3 (count-2) shows right; 4 (count-1) hides right.
		if (_curIndex == _count - 1)
		{
			m_rightButton.enabled = false;
		}

		if (_curIndex == 0)
		{
			m_leftButton.enabled = false;
			m_rightButton.enabled = true;

			// The bottom animator highlights the powerup tab on page 0 and the achievement tab on
			// page 1; other pages leave it as it is.
			m_bottomBtnAnimator.Play("PowerupPressed");
		}

		if (_curIndex == 1)
		{
			m_leftButton.enabled = true;
			m_rightButton.enabled = true;

			m_bottomBtnAnimator.Play("AchievementPressed");
		}

		if (_curIndex == 2)
		{
			m_leftButton.enabled = true;
		}

		if (_curIndex == _count - 2)
		{
			m_rightButton.enabled = true;
		}

	}

	/// <summary>
	/// Dims controls (alpha 0.5) or restores them (alpha 1) by group: 0 is all five, 1 the arrows,
	/// 2 the tabs, 3 the back button; any other index changes nothing. Each control needs a
	/// CanvasGroup.
	/// </summary>
	public void LayoutTutorial(bool isActive, int index = 0)
	{
		float aVal = isActive ? .5f : 1f;

		if(index == 0)
		{
			m_backButton.GetComponent<CanvasGroup>().alpha = aVal;
			m_leftButton.GetComponent<CanvasGroup>().alpha = aVal;
			m_rightButton.GetComponent<CanvasGroup>().alpha = aVal;
			m_powerupButton.transform.GetComponent<CanvasGroup>().alpha = aVal;
			m_achievementButton.transform.GetComponent<CanvasGroup>().alpha = aVal;
		}
		else if(index == 1)
		{
			m_leftButton.GetComponent<CanvasGroup>().alpha = aVal;
			m_rightButton.GetComponent<CanvasGroup>().alpha = aVal;
		}
		else if(index == 2)
		{
			m_powerupButton.transform.GetComponent<CanvasGroup>().alpha = aVal;
			m_achievementButton.transform.GetComponent<CanvasGroup>().alpha = aVal;
		}
		else if(index == 3)
		{
			m_backButton.GetComponent<CanvasGroup>().alpha = aVal;
		}
	}

	public void NextPage()
	{
		m_rightButton.transform.GetComponent<AudioSource>().Play();

		transform.GetChild(_curIndex).GetComponent<Animator>().Play("StashPageLeft");
		_curIndex++;
		
		// Example with 5 pages: from page 4, _curIndex becomes 5, which is >= _count, so it wraps
		// to 0.
		if(_curIndex >= _count)
		{
			_curIndex = 0;
		}
		
		transform.GetChild(_curIndex).GetComponent<Animator>().Play("StashPageRightIn");

		UpdatePage();
	}

	public void PreviousPage()
	{
		m_leftButton.transform.GetComponent<AudioSource>().Play();

		transform.GetChild(_curIndex).GetComponent<Animator>().Play("StashPageRight");
		_curIndex--;

		// From page 0 the index drops to -1 and wraps to the last page, _count-1.
		if(_curIndex < 0)
		{
			_curIndex = _count - 1;
		}

		transform.GetChild(_curIndex).GetComponent<Animator>().Play("StashPageLeftIn");

		UpdatePage();
	}

}
