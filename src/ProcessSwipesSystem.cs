/*
 * Turns pointer movement into swipe hits on registered Swipeable items. On each step where the
 * pointer is down, the input position becomes a camera ray that is kept in a short history. Those
 * rays are projected onto a plane through each item facing the camera, and the segment between
 * successive projected points is raycast against the item's collider. A new entry into an item
 * uses up one of its remaining swipes, starts a short cooldown, and is reported both in
 * swipesTriggered and through the triggeredSwipe signal. ForceSwipe queues an item to be reported
 * on the next Step, and OnEndOfLoop wipes the per-loop results, so readers of swipesTriggered must
 * run before it.
 */
using Bombe;
using System.Collections.Generic;
using UnityEngine;
using System.Diagnostics;

public class ProcessSwipesSystem : Disposable, IEndLoopSystem, IStepSystem, ISystem
{
	private List<Swipeable> _swipeables;
	private ProcessInputSystem _input;
	public Signal<Swipeable> triggeredSwipe { get; private set; }
	public List<Swipeable> swipesTriggered { get; private set; }
	protected SystemManager _manager;
		
	
	/// <summary>
	/// Recent pointer rays, oldest first; cleared on release or cancel and trimmed to five after
	/// each sampled step.
	/// </summary>
	private List<Ray> _rays;
	/// <summary>
	/// Scratch list rebuilt for each item: the plane hits of _rays in order, leaving out rays that
	/// miss the plane.
	/// </summary>
	private List<Vector3> _positions;
	/// <summary>
	/// Other systems, such as the tap system, set this to stop swiping for the rest of the loop;
	/// OnEndOfLoop resets it.
	/// </summary>
	public bool cancelSwipe;
	
	Swipeable forcedItem;

	public void Initialize (SystemManager manager)
	{
		_input = manager.Get<ProcessInputSystem>(true);
		_swipeables = new List<Swipeable>();
		_rays = new List<Ray>();
		_positions = new List<Vector3>();
		_manager = manager;
		swipesTriggered = new List<Swipeable>();
		triggeredSwipe = new Signal<Swipeable>();
	}

	public void Step ()
	{
		// A forced item is reported with numSwipes zeroed and tagged "ForceSwiped". Only the
		// standard branch below overwrites that tag, and it checks for it, so the standard trigger
		// never fires for this item again.
		if (forcedItem != null)
		{
			forcedItem.numSwipes = 0;
			forcedItem.swipeRegistered = true;
			forcedItem.triggeredBy = "ForceSwiped";
			swipesTriggered.Add(forcedItem);
			triggeredSwipe.Emit(forcedItem);
			forcedItem = null;
		}
		
		// Samples are taken only on steps where input changed while pressed, so a pointer held
		// still adds no rays.
		bool isDown = _input.changed && _input.current.state == MouseButtonState.Down && !cancelSwipe;
		
		
		if (_input.current.state == MouseButtonState.Up || cancelSwipe)
		{
			_rays.Clear();	
		}
		
		if (isDown)
		{
		
			// The input x and y are treated as world coordinates, converted to a screen point,
			// then cast back out as a ray from the main camera.
			Vector3 p = new Vector3(_input.current.x, _input.current.y, 0);
			p = Camera.main.WorldToScreenPoint(p);
			_rays.Add(Camera.main.ScreenPointToRay(p));
			
		
			for (int i = 0; i < _swipeables.Count; i++)
			{
				_positions.Clear();
				Swipeable s = _swipeables[i];
				// Cooldown only runs down on sampled steps, because this loop runs only then; a
				// cooling item also keeps its previous swipeInside.
				if (s.cooldownTime > 0)
				{
					s.cooldownTime -= _manager.stepDeltaTime;
					continue;
				}
				
				if (!s.enabled) {
					continue;
				}
				
				// The previous state is kept so that a swipe counts only on the change from
				// outside to inside, not on every step the path stays over the collider.
				bool oldSwipeInside = s.swipeInside;
				s.swipeRegistered = false;
				s.swipeInside = false;
				s.hit = null;
				
				if (s.numSwipes > 0 && !s.unswipeable)
				{
					RaycastHit hit;

					
					// The plane passes through the item and faces along the camera's forward axis,
					// so each ray from the camera is projected to the item's depth.
					Plane plane = new Plane(Camera.main.transform.forward, s.transform.position);
					int prevHitIndex = -1;
					for (int j = 0; j < _rays.Count; j++)
					{
						bool isHit = false;
						float distance = 0.0f;
						Ray checkRay = _rays[j];
						if (plane.Raycast(checkRay, out distance))
						{
							isHit = true;
							_positions.Add(checkRay.GetPoint(distance));
						}
						else
						{				
							UnityEngine.Debug.LogError("SOMETHING WENT WRONG!"); 
						}
		
						// Each pair of consecutive hit points forms a segment, tested from both
						// ends. For example, three hits p0, p1, p2 test p0→p1 and then p1→p2, and
						// the first hit stops the search.
						if (prevHitIndex > -1 && isHit) {
							Vector3 start = _positions[prevHitIndex];
							Vector3 end = _positions[_positions.Count-1];
							Vector3 d = (end - start);
							Ray cast = new Ray(start, d.normalized);
							
							s.swipeInside = s.collider.Raycast(cast, out hit, Vector3.Distance(start,end) );
							if (s.swipeInside) {
								s.hit = new SwipeHit(hit.normal,s.transform.position);
								break;
							} else {
								start = _positions[prevHitIndex];
								end =  _positions[_positions.Count-1];
							    d = (start - end);
								cast = new Ray(end, d.normalized);
								s.swipeInside = s.collider.Raycast(cast, out hit, Vector3.Distance(start,end) );
								if (s.swipeInside) {
									s.hit = new SwipeHit(hit.normal,s.transform.position);
									break;
								}
							}
						}
						// The index of this ray's point in _positions, which skips rays that missed.
						if (isHit) {
							prevHitIndex = _positions.Count - 1;
						}
					}
				}
				
				
				if (s.swipeInside && !oldSwipeInside && s.triggeredBy != "ForceSwiped")
				{
					s.numSwipes = s.numSwipes - 1;
					s.swipeRegistered = true;
					s.triggeredBy = "Standard";
					
					if (s.numSwipes > 0)
					{
						s.cooldownTime = 0.1f;
					}
					
					swipesTriggered.Add(s);
					triggeredSwipe.Emit(s);
				}
			}
						
			// Only the last five rays are kept, so each test spans at most four segments of recent
			// movement.
			while (_rays.Count > 5)
			{
				_rays.RemoveAt(0);
			}		
		}
	}

	public void ForceSwipe(Swipeable item)
	{
		forcedItem = item;
	}

	/// <summary>
	/// Clears the results and the cancel flag at the end of every loop, so each loop starts with no
	/// reported swipes.
	/// </summary>
	public void OnEndOfLoop()
	{
			if (swipesTriggered.Count > 0)
			{
				forcedItem = null;
				swipesTriggered.Clear();
			}
			
			cancelSwipe = false;
	}
	
	public List<Swipeable> swipeables
	{
		get
		{
			return _swipeables;
		}
	}

	public void AddItem (Swipeable item)
	{
		_swipeables.Add(item);
	}
	
	public void RemoveItem (Swipeable item)
	{
		_swipeables.Remove(item);
	}

	/// <summary>
	/// Empties both lists but leaves triggeredSwipe and its listeners as they are.
	/// </summary>
	public void Dispose ()
	{
		_swipeables.Clear();
		swipesTriggered.Clear();
	}
}
