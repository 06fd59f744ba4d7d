using Bombe;
using UnityEngine;

/// <summary>
/// Scores the swipes of each step: every item swiped is worth one point and a bomb costs three,
/// each times the multiplier (power-ups raise it), and a finished combo adds one point for each
/// item beyond the first. pointsTriggered is this step's change, score the running total.
/// </summary>
public class ProcessScoreSystem : Disposable, IStepSystem, ISystem
{
	public const int ITEM_POINTS = 1;
	public const int BOMB_POINTS = -3;

	public int score { get; private set; }
	public int pointsTriggered { get; private set; }
	public float multiplier = 1f;

	private ProcessSwipesSystem _swipeSystem;
	private ProcessComboSystem _combos;

	public void Initialize(SystemManager manager)
	{
		_swipeSystem = manager.Get<ProcessSwipesSystem>(true);
		_combos = manager.Get<ProcessComboSystem>(false);
	}

	public void Step()
	{
		int points = 0;
		for (int i = 0; i < _swipeSystem.swipesTriggered.Count; i++)
		{
			points += PointsFor(_swipeSystem.swipesTriggered[i].type);
		}
		points = Mathf.RoundToInt(points * multiplier);
		if (_combos != null)
		{
			points += _combos.comboTotal;
		}
		pointsTriggered = points;
		score += points;
	}

	public static int PointsFor(SwipeType type)
	{
		return type.Equals(SwipeType.SmokeBomb) ? BOMB_POINTS : ITEM_POINTS;
	}

	public void Dispose()
	{
		_swipeSystem = null;
		_combos = null;
	}
}
