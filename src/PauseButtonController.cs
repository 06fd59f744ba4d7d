using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PauseButtonController : MonoBehaviour
{
	public bool isPressed;
	/// <summary>
	/// Last sampled headset state, used to detect an unplug between frames.
	/// </summary>
	public bool bLastHeadphoneStatus;

	// Use this for initialization
	void Start()
	{
		Button button = GetComponent<Button>();
		button.onClick.AddListener(OnButtonClicked);

		// Check device status
		bLastHeadphoneStatus = DetectHeadset.Detect();
		Debug.Log("** HEADPHONE STATUS : " + bLastHeadphoneStatus + " **");
	}

	private void OnButtonClicked()
	{
		// play pause audio
		if (GetComponent<AudioSource>() != null)
			GetComponent<AudioSource>().Play();

		// pause the game
		isPressed = true;

		// The menu opens only when not already paused, so repeated triggers don't stack menus.
		if (!GlobalSystems.Get<PauseSystem>(true).isPaused._)
		{
			StartCoroutine(OpenScene());
		}
	}

	private IEnumerator OpenScene()
	{
		GameObject menu = Instantiate(Resources.Load("PauseMenu") as GameObject);
		menu.transform.SetParent(GameObject.Find("CanvasOverlay").transform);
		menu.GetComponent<RectTransform>().localScale = Vector3.one;
		menu.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;

		// this delay is required to make sure the game has paused before checking next isPressed
		yield return new WaitForSeconds(0.1f);

		isPressed = false;
	}

	void OnApplicationFocus(bool isFocused)
	{
		// pause game if app looses focus, e.g. user presses HOME button
		if (!isFocused && !GlobalSystems.Get<PauseSystem>(true).isPaused._)
		{
			OnButtonClicked();
		}
	}

	// Update is called once per frame
	void Update()
	{
		// -- check for headset removal during gameplay
		bool bNowStatus = DetectHeadset.Detect();
		// Only a change from connected to disconnected triggers a pause; plugging in does not.
		if (bLastHeadphoneStatus && bLastHeadphoneStatus != bNowStatus)
		{
			Debug.Log("** HEADPHONE STATUS CHANGE DETECTED : " + !bLastHeadphoneStatus + " **");
			if (!GlobalSystems.Get<PauseSystem>(true).isPaused._ && !isPressed)
			{
				OnButtonClicked();
			}
		}
		bLastHeadphoneStatus = bNowStatus;

		if(Input.GetKeyDown(KeyCode.Escape))
		{
			if (!GlobalSystems.Get<PauseSystem>(true).isPaused._)
			{
				OnButtonClicked();
			}
		}
	}
}
