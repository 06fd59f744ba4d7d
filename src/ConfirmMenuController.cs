/*
 * Presents a yes/no choice and reports it through the exited signal, true for confirm and false
 * for cancel. Button listeners exist only while the component is enabled, and disabling it also
 * stops any running script.
 */
using UnityEngine.UI;
using Bombe;
using UnityEngine;

public class ConfirmMenuController : Disposer
{
	public Button confirm;
	public Button cancel;

	public ConfirmMenuController()
	{
		exited = new Signal<bool>();
	}

	public Signal<bool> exited { get; protected set; }

	protected ScriptRunner _script = new ScriptRunner();

	protected virtual void OnConfirmClick()
	{
		exited.Emit(true);
	}

	protected virtual void OnCancelClick()
	{
		exited.Emit(false);
	}

	protected virtual void Update()
	{
		if (_script.running)
		{
			// Unscaled delta keeps the script advancing even when Time.timeScale is zero.
			_script.Update(Time.unscaledDeltaTime, gameObject);
		}
	}

	protected virtual void OnEnable()
	{
		confirm.onClick.AddListener(OnConfirmClick);
		cancel.onClick.AddListener(OnCancelClick);

		// -- Tutorial specific
		confirm.interactable = true;
		cancel.interactable = true;
	}

	protected virtual void OnDisable()
	{
		confirm.onClick.RemoveListener(OnConfirmClick);
		cancel.onClick.RemoveListener(OnCancelClick);

		// -- Tutorial specific
		confirm.interactable = false;
		cancel.interactable = false;

		_script.Stop();
	}
}
