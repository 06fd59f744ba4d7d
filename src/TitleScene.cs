/*
 * Controls the title screen: it plays a voice-and-throb attract loop until Play is tapped, then
 * plays a confirmation and loads profile selection. The ScriptRunner is not a component, so Update
 * advances it by hand, and only while the privacy menu, parents menu and billboard are all closed;
 * this pauses the loop behind overlays. Billboard appear and dismiss events keep billboardOpen and
 * the privacy menu's BackButtonHandler in step. Escape either closes the billboard or asks whether
 * to quit.
 */
using UnityEngine;
using UnityEngine.UI;
using LANNEVAN.Sound;

public class TitleScene : MonoBehaviour 
{
	public Button playButton;
	public SndMan sound; // we need to hook this up in the editor
	
	protected ScriptRunner _script;
	protected bool _exiting;

	public GameObject m_privacyMenu;
	public GameObject m_parentsMenu;

	public AudioSource clickSound;

	/// <summary>
	/// A runtime-only flag, neither serialized nor shown in the Inspector; it is set when a
	/// billboard is requested or appears and cleared on dismiss.
	/// </summary>
	[System.NonSerialized][HideInInspector]
	public bool billboardOpen = false;

	void Start()
	{
		// Falls back to a fixed scene path when the menu isn't assigned in the editor.
		if (m_privacyMenu == null)
			m_privacyMenu = GameObject.Find("Canvas/PrivacyMenu/Menu");

		// Keeps the screen awake and accepts only single touches.
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		
		Input.multiTouchEnabled = false;
		
		Debug.Log("Running on: " + SystemInfo.deviceModel);
		
		_script = new ScriptRunner();
		
		if (sound == null)
			sound = Camera.main.gameObject.AddComponent<SndMan>();
		
		sound.CreateChannel("vo", 1, true, true);

		// Title Screen Audio
		sound.LoadLocalized("TitleScreen/TitleScreen_005", "tapPlayToStart");
		sound.LoadLocalized("TitleScreen/TitleScreen_006", "onTap");
		sound.LoadLocalized("TitleScreen/TitleScreen_13", "title1");
		sound.LoadLocalized("TitleScreen/TitleScreen_14", "title2");
		sound.LoadLocalized("TitleScreen/TitleScreen_002", "title3");
		sound.LoadSound("UI/click02", "playClick");
		
		// Plays title1 and title2, starts the button throb, plays title3, then loops: a 6 s wait,
		// the prompt voice together with a throb, a 1 s wait. The loop is given a count of -1 and
		// ends when OnPlayClick stops the runner.
		_script.Run(new Bombe.Sequence(
			new Bombe.PlaySndMan(sound.GetSound("title1")),
			new Bombe.PlaySndMan(sound.GetSound("title2")),
			new Bombe.Delay(0.1f),
			new Bombe.CallFunction(()=> {
				playButton.GetComponent<UIThrob>().Play();
			}),
			new Bombe.PlaySndMan(sound.GetSound("title3")),

			new Bombe.Repeat(
				new Bombe.Sequence(
					new Bombe.Delay(6f),
					new Bombe.Parallel(
						new Bombe.PlaySndMan(sound.GetSound("tapPlayToStart")),
						
						new Bombe.CallFunction(()=> {
							playButton.GetComponent<UIThrob>().Play();
						})),
					new Bombe.Delay(1f)), -1)
		));

		// Event Handlers
		UpsightManager.onBillboardAppearEvent += OnBillboardAppear;
		// The events are static, so these handlers are removed again in OnDestroy.
		UpsightManager.onBillboardDismissEvent += OnBillboardDismiss;

		
		playButton.onClick.AddListener(OnPlayClick);

		// Omniture initialization
		Omniture.SetDebugLogging(true);
		// Turns on analytics debug logging and tracks the home screen state.
		OmnitureRequest.TrackState("Home_Screen");
	}
	
	private void OnPlayClick()
	{
		// _exiting makes repeat taps do nothing; the attract loop is stopped before the exit
		// sequence runs on the same runner.
		if(!_exiting)
		{
			playButton.GetComponent<UIThrob>().Cancel();
			_script.Stop();
			_exiting = true;

			_script.Run(new Bombe.Sequence(
				new Bombe.PlaySndMan(sound.GetSound("playClick")),
				new Bombe.PlaySndMan(sound.GetSound("onTap")),
				new Bombe.CallFunction(()=> {
					// The scene changes only after both clips in the sequence.
					Preloader.Goto("ProfileSelectScene");
				})));
		}
	}

	public void OnMoreDordaTixButtonPressed()
	{
		// Any reachability other than NotReachable counts as online.
		bool isNetworkAccessible = Application.internetReachability != NetworkReachability.NotReachable;

		if(isNetworkAccessible)
		{
			Debug.Log("More nick click!");
			
			// billboardOpen is set before the appear event arrives, so the attract loop pauses at
			// once.
			billboardOpen = true;
			Upsight.prepareBillboard("more_nick_click");
			Upsight.recordMilestoneEvent("more_nick_click", null);
		}
		else
		{
			new MobileNativeMessage("No Network Connection", "You must be connected to the internet to use this feature.");
		}
	}

	private void OnBillboardAppear(string scope)
	{
		billboardOpen = true;

		// Escape must not exit the game while the billboard is up. The handler sits on the privacy
		// menu's parent, so m_privacyMenu must be set.
		BackButtonHandler bbh = m_privacyMenu.transform.parent.GetComponent<BackButtonHandler>();
		bbh.m_ExitGameOnMenuClose = false;
	}
	
	private void OnBillboardDismiss(string scope)
	{
		billboardOpen = false;

		BackButtonHandler bbh = m_privacyMenu.transform.parent.GetComponent<BackButtonHandler>();
		bbh.m_ExitGameOnMenuClose = true;
	}

	public void ParentsClick()
	{
		if (clickSound != null)
		{
			clickSound.Play();
		}

		// The parent container is activated too, so the menu inside it can show.
		m_parentsMenu.transform.parent.gameObject.SetActive(true);
		m_parentsMenu.SetActive(true);
	}

	public void PrivacyClick()
	{
		if (clickSound != null)
		{
			clickSound.Play();
		}

		m_privacyMenu.transform.parent.gameObject.SetActive(true);
		m_privacyMenu.SetActive(true);
	}
	
	private void OnApplicationPause(bool pause)
	{
		// A false pause flag means the app has resumed, and only that case is recorded.
		if (!pause)
		{
			Upsight.recordMilestoneEvent("app_resume", null);
		}
	}

	void Update()
	{
		// A missing menu counts as closed.
		bool privacyMenuClosed = m_privacyMenu == null || !m_privacyMenu.activeInHierarchy;
		bool parentsMenuClosed = m_parentsMenu == null || !m_parentsMenu.activeInHierarchy;

		if(Input.GetKeyDown(KeyCode.Escape))
		{
			// Escape closes an open billboard first, calling the dismiss handler directly. The
			// quit dialog appears only when no overlay is open; with a menu open, Escape does
			// nothing in this method.
			if (billboardOpen == true)
			{
				Upsight.destroyBillboard("more_nick_click");
				OnBillboardDismiss("more_nick_click");
			}
			else if (privacyMenuClosed && parentsMenuClosed)
			{
				Debug.Log("Exited!");

				MobileNativeDialog dialog = new MobileNativeDialog ("Quit?", "Are you sure you want to quit?");
				dialog.OnComplete += OnDialogClose;
			}
		}

		if (_script.running && privacyMenuClosed && parentsMenuClosed && billboardOpen == false)
		{
			// The runner advances by the frame time only while nothing covers the screen.
			_script.Update (Time.deltaTime, this.gameObject);
		}
	}

	void OnDestroy()
	{
		// Unregister Upsight events
		UpsightManager.onBillboardAppearEvent -= OnBillboardAppear;
		UpsightManager.onBillboardDismissEvent -= OnBillboardDismiss;
	}

	private void OnDialogClose (MNDialogResult result)
	{
		//parsing result
		if (result == MNDialogResult.YES) 
		{
			//callback when yes button pressed
			Debug.Log ("******* QUITTING APP ************");
			// Quits only on YES; any other result leaves the app running.
			Application.Quit ();
		} 
	}
}
