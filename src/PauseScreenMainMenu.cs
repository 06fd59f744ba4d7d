/*
 * Main pause menu offering resume and quit, reported through buttonPressed as false and true.
 * Clicks and Escape emit only while the component is enabled, and toggling enabled also toggles
 * button interactability, so the owner switches menus by enabling one. The highlight methods pulse
 * a button alongside voice prompts.
 */
using UnityEngine;
using UnityEngine.UI;
using Bombe;
using LANNEVAN.Sound;

public class PauseScreenMainMenu : Disposer
{
	public Button resume;
	public Button quit;

	public PauseScreenMainMenu()
	{
		buttonPressed = new Signal<bool>();
	}

	public Signal<bool> buttonPressed { get; protected set; }
	protected SndMan _sounds;

	public void SetSound(SndMan sounds)
	{
		_sounds = sounds;
	}

	protected void Start()
	{
		resume.onClick.AddListener(OnResumeClick);
		quit.onClick.AddListener(OnQuitClick);
		Debug.Log("Adding events.");
	}

	public void HighlightResume()
	{
		resume.GetComponent<UIThrob>().Play();
	}

	public void HighlightQuit()
	{
		quit.GetComponent<UIThrob>().Play();
	}

	private void OnResumeClick()
	{
		Debug.Log("Resume.");
		// The enabled check matters because listeners stay attached until OnDestroy, so clicks
		// still arrive while the menu is disabled.
		if (enabled) buttonPressed.Emit(false);
	}

	private void OnQuitClick()
	{
		if (enabled) buttonPressed.Emit(true);
	}

	public override void OnDestroy()
	{
		base.OnDestroy();

		resume.onClick.RemoveListener(OnResumeClick);
		quit.onClick.RemoveListener(OnQuitClick);
	}

	/**
	 * The pause control script activates this MenuUI and eventually deactivates it, so we need
	 * to enable and disable this script appropriately.
	 */
	protected void OnEnable()
	{
		resume.interactable = true;
		quit.interactable = true;
	}

	protected void OnDisable()
	{
		resume.interactable = false;
		quit.interactable = false;
	}

	private void Update()
	{
		if (enabled)
		{
			if (Input.GetKeyDown(KeyCode.Escape))
			{
				OnResumeClick();
			}
		}
	}
}
