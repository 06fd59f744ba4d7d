/*
 * Draws a hand cursor that follows input. The first Step creates it with its open and pressed
 * children hidden. After that, input changes swap the visible child, m_drawHand toggles the whole
 * hand, and a fixed offset places it below and left of the touch point. Dispose destroys it.
 */
using Bombe;
using UnityEngine;

public class TutorialHandSystem : Disposable, IStepSystem, ISystem
{
	private ProcessInputSystem _input;
	private GameObject _tutorialHand;
	private GameObject _tutorialHandUp;
	private GameObject _tutorialHandDown;

	public bool m_drawHand = true;
	/// <summary>
	/// Example: input at (2, 3) puts the hand at (1.6, 2), keeping its current z.
	/// </summary>
	private Vector3 _handOffset = new Vector3(-0.4f, -1f, 0f);

	public void Initialize(SystemManager manager)
	{
		_input = manager.Get<ProcessInputSystem>(true);
	}

	public void Step()
	{
		// -- check if we have the hand
		if (_tutorialHand == null)
		{
			_tutorialHand = Object.Instantiate(Resources.Load<GameObject>("TutorialHandResource"));
			_tutorialHandUp = _tutorialHand.transform.FindChild("TutorialHand").gameObject;
			_tutorialHandUp.SetActive(false);

			_tutorialHandDown = _tutorialHand.transform.FindChild("TutorialHandPress").gameObject;
			_tutorialHandDown.SetActive(false);
		}

		// -- input state change
		if (_input.changed)
		{
			// Both children stay hidden until the first input change, even while the hand is
			// drawn.
			if (_input.current.state == InputState.Pressed)
			{
				// -- button down
				_tutorialHandDown.SetActive(true);
				_tutorialHandUp.SetActive(false);
			}
			else
			{
				_tutorialHandDown.SetActive(false);
				_tutorialHandUp.SetActive(true);
			}
		}

		if (!m_drawHand && _tutorialHand.activeInHierarchy)
		{
			_tutorialHand.SetActive(false);
		}

		if (m_drawHand && !_tutorialHand.activeInHierarchy)
		{
			_tutorialHand.SetActive(true);
		}

		if (m_drawHand && _tutorialHand.activeInHierarchy)
		{
			_tutorialHand.transform.position = new Vector3(_input.current.x, _input.current.y, _tutorialHand.transform.position.z) + _handOffset;
		}
	}

	public void Dispose()
	{
		_input = null;
		Object.Destroy(_tutorialHand);

		_tutorialHand = null;
		_tutorialHandDown = null;
		_tutorialHandUp = null;
	}
}
