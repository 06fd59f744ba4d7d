/*
 * Disables a title-screen menu button while a billboard is shown and enables it again on dismiss;
 * each click also stops the main camera's AudioSource.
 */
using UnityEngine;
using UnityEngine.UI;

public class TitleSceneMenuButton : MonoBehaviour
{
	private bool _billboardOpen = false;
	private Button _button;
	
	void Start()
	{	
		_button = GetComponent<Button>();
		UpsightManager.onBillboardAppearEvent += OnBillboardAppear;
		UpsightManager.onBillboardDismissEvent += OnBillboardDismiss;

		_button.onClick.AddListener(() => 
		                            {
			// Each click stops audio on the main camera's AudioSource, which must exist.
			Camera.main.GetComponent<AudioSource>().Stop();
		});
	}

	void OnBillboardAppear(string scope)
	{
		// Both interactable and the component itself are turned off, and they are restored
		// together on dismiss.
		_button.interactable = false;
		_button.enabled = false;
		
		_billboardOpen = true;
	}
	
	void OnBillboardDismiss(string scope)
	{
		_button.interactable = true;
		_button.enabled = true;
		
		_billboardOpen = false;
	}
	
	void OnDestroy()
	{
		// Unregister Upsight events
		UpsightManager.onBillboardAppearEvent -= OnBillboardAppear;
		UpsightManager.onBillboardDismissEvent -= OnBillboardDismiss;
	}
}
