using Bombe;

/// <summary>
/// A combo is the chain of items hit in one stroke, from press to release (hits while the finger
/// is up, by an area of effect, end their chain on that step). Bombs neither join nor break a
/// chain. On the step a chain ends, endCombo is true and comboTotal is the hits beyond the first;
/// both are cleared on the next step.
/// </summary>
public class ProcessComboSystem : Disposable, IStepSystem, ISystem
{
	public int comboTotal { get; private set; }
	public bool endCombo { get; private set; }

	private int _chain;
	private ProcessSwipesSystem _swipeSystem;
	private ProcessInputSystem _input;

	public void Initialize(SystemManager manager)
	{
		_swipeSystem = manager.Get<ProcessSwipesSystem>(true);
		_input = manager.Get<ProcessInputSystem>(true);
	}

	public void Step()
	{
		comboTotal = 0;
		endCombo = false;

		for (int i = 0; i < _swipeSystem.swipesTriggered.Count; i++)
		{
			if (!_swipeSystem.swipesTriggered[i].type.Equals(SwipeType.SmokeBomb))
			{
				_chain++;
			}
		}

		if (_chain > 0 && _input.current.state != MouseButtonState.Down)
		{
			comboTotal = _chain - 1;
			endCombo = true;
			_chain = 0;
		}
	}

	public void Dispose()
	{
		_swipeSystem = null;
		_input = null;
	}
}
