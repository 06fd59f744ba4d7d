/*
 * Detects taps, meaning a press followed by a release less than one unit from where it started. On
 * release, a ray is cast from the press point along -Z, and each registered Tappable whose
 * collider is among the hits is added to tapped. A tap also sets the swipe system's cancelSwipe,
 * so the same gesture is not counted as a swipe. OnEndOfLoop empties tapped and drops destroyed
 * tappables.
 */
using System;
using System.Collections.Generic;
using Bombe;
using UnityEngine;

public class ProcessTapSystem : Disposable, IEndLoopSystem, IStepSystem, ISystem
{
	protected ProcessInputSystem _input;
	protected ProcessSwipesSystem _swipeSystem;
	protected List<Tappable> _tappables;
	protected Vector3 _touchStart;
	protected bool wasDown;
	public List<Tappable> tapped;

	public ProcessTapSystem ()
	{
		_tappables = new List<Tappable>();
		tapped = new List<Tappable>();
	}

	public void Initialize (SystemManager manager)
	{
		_input = manager.Get<ProcessInputSystem>(true);
		// The swipe system is optional here and is null-checked before cancelling.
		_swipeSystem = manager.Get<ProcessSwipesSystem>(false);
	}

	public void AddItem (Tappable item)
	{
		_tappables.Add(item);
	}

	public void RemoveItem (Tappable item)
	{
		if (item != null)
		{
			_tappables.Remove(item);
		}
	}
	
	public void Step ()
	{
		if (_input.changed)
		{
			bool isDown = _input.current.state == MouseButtonState.Down;
			// Its z is the negated camera z, which becomes the ray origin's depth when this point
			// is stored as _touchStart.
			Vector3 touch = new Vector3(_input.current.x, _input.current.y, -Camera.main.transform.position.z);
	
			if (!wasDown && isDown)
			{
				_touchStart = touch;
			}
			else if (wasDown && !isDown)
			{
				// The release point is used only for this distance check; the raycast starts from
				// _touchStart.
				if (Vector3.Distance(touch, _touchStart) < 1f) 
				{
					CheckForTapsAtLocation(touch);
				}
			}
			
			wasDown = isDown;
		}
		
	}
	
	
	#region Tap Check
	
	protected void CheckForTapsAtLocation(Vector3 location)
	{
		bool tappedOne = false;
		int counter = _tappables.Count;
		if (counter > 0)
		{
			RaycastHit[] hits = Physics.RaycastAll(_touchStart, -Vector3.forward);

			for (int j = 0; j < hits.Length; j++)
			{
				counter = _tappables.Count;
				while (counter-- > 0)
				{
					var tap = _tappables[counter];
					Collider c = tap.GetComponent<Collider>();
					if (c != null && hits[j].collider.Equals(c))
					{
						tapped.Add(tap);
						tappedOne = true;
					}
				}
			}
			
			if (tappedOne && _swipeSystem != null)
			{
				//Don't swipe if you've tapped something
				_swipeSystem.cancelSwipe = true;
			}
		}
	}

	public void Dispose ()
	{
		_input = null;
		_swipeSystem = null;
	}
	#endregion

	public void OnEndOfLoop()
	{
		// Clean up
		int counter = _tappables.Count;
		while (counter-- > 0)
		{
			// Unity objects that have been destroyed compare equal to null, so this drops
			// tappables destroyed without RemoveItem. Walking backwards keeps the remaining
			// indices valid while removing.
			if (_tappables[counter] == null)
			{
				_tappables.RemoveAt(counter);
			}
		}
		
		if (tapped.Count > 0)
		{
			tapped.Clear();
		}
	}
}
