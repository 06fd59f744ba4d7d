/*
 * Confirm dialog for the pause screen that voices itself. On enable it plays Show and the
 * question, then forever pulses yes and no with their lines, 1 s and 7 s apart. Escape cancels,
 * and disabling plays Hide.
 */
using Bombe;
using UnityEngine;
using UnityEngine.UI;
using LANNEVAN.Sound;

public class PauseScreenConfirmMenu : ConfirmMenuController
{
	protected SndMan _sounds;

	/// <summary>
	/// Must be set before the component is enabled, since OnEnable looks up its sounds here.
	/// </summary>
	public void SetSound(SndMan sounds)
	{
		_sounds = sounds;
	}

	protected override void OnEnable()
	{
		base.OnEnable();

		_script.Stop();
		_script.Run(
			new Sequence(
				new PlayAnimation(GetComponent<Animator>(), "Show", 0, true),

				new PlaySndMan(_sounds.GetSound("areYouSure")),

				new Repeat(
					new Sequence(

						new CallFunction(() => confirm.GetComponent<UIThrob>().Play()),
						new PlaySndMan(_sounds.GetSound("yes")),
						new Delay(1f),
						new CallFunction(() => cancel.GetComponent<UIThrob>().Play()),
						new PlaySndMan(_sounds.GetSound("no")),
						new Delay(7f)
					),
					-1
				)
			)
		);
	}

	protected override void Update()
	{
		base.Update();

		if (Input.GetKeyDown(KeyCode.Escape))
		{
			OnCancelClick();
		}
	}

	protected override void OnDisable()
	{
		GetComponent<Animator>().speed = 1f;
		_script.Stop();
		GetComponent<Animator>().Play("Hide");
		base.OnDisable();
	}
}
