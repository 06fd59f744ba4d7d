/*
 * Counts missed swipes in the tracked session: a drag that ends more than one unit from where it
 * started without triggering any swipe. Only input state changes are examined, summing triggered
 * swipes while dragging.
 */
using UnityEngine;
using Bombe;

public class TrackMissedSwipesSystem : Disposable, IStepSystem, ISystem
{
	protected int _prevState = 0;
	protected Vector2 _start;
	protected ProcessInputSystem _input;
	protected int _swipes;
	protected ProcessSwipesSystem _swipeSystem;
	protected SessionTrackingSystem _tracker;

	
	public TrackMissedSwipesSystem()
	{
	}
	
	public void Initialize(SystemManager manager)
	{
		_swipeSystem = manager.Get<ProcessSwipesSystem>();
		_input = manager.Get<ProcessInputSystem>();
		_prevState = _input.current.state;
		
		_tracker = manager.Get<SessionTrackingSystem>();
	}	
	
	public void Step()
	{
		if (_input.changed)
		{	
			if (_input.current.state == (int)ProcessInputSystem.State.dragging)
			{
				_swipes += _swipeSystem.swipesTriggered.Count;
			}
			
			if (_prevState != _input.current.state)
			{
				if (_input.current.state == (int)ProcessInputSystem.State.dragging)
				{
					_start = new Vector2(_input.current.x, _input.current.y);
				}
				
				if (_input.current.state == (int)ProcessInputSystem.State.up)
				{
					// Example: a drag from (0,0) released at (1.5,0) with no swipes has distance
					// 1.5 and counts as missed; a release at (0.5,0) does not count.
					float dist = Vector2.Distance(_start, new Vector2(_input.current.x, _input.current.y));
					if (_tracker.session != null && _swipes == 0 && dist > 1.0f)
					{
						Debug.Log ("Missed a slice!");
						_tracker.session.missedSwipes++;
					}
					
					// Reset on every release so each drag is judged only on its own swipes.
					_swipes = 0;
				}
			
				_prevState = _input.current.state;
			}
		}
	}
	
	#region Disposable implementation
	public void Dispose ()
	{
		_input = null;
		_swipeSystem = null;
		_tracker = null;
	}
#endregion
}
