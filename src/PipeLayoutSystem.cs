/*
 * Builds a rotate-the-pipes puzzle from the PipeNode objects in the scene and checks whether the
 * pipes connect. Initialize first filters out distractor nodes that are not enabled and sorts the
 * rest. It then snaps every node to its initial rotation and turns a random subset away from it,
 * using a seeded generator. Finally it adds Swipeable and Tappable components so input systems can
 * turn those pipes and the start node. Solve walks outward from start through nodes whose openings
 * meet, rebuilding queue. GetClosestUnsolved and didSolvePuzzle read that queue, and each Solve
 * reports the result through the communicator's solved signal.
 */
using System;
using UnityEngine;
using Bombe;
using System.Collections.Generic;


/**
 * Update system for pipe nodes.
 */
public class PipeLayoutSystem: Disposable, IStepSystem, ISystem {
	public PipeNode start;
	public PipeNode end;
	public float distanceVariance = 1.0F;
	protected int _pipesToSwap;
	protected System.Random _random;
	protected SceneCommunicator _communicator;
	/// <summary>
	/// Passing -1 to the constructor makes Initialize pick a fresh seed; any other value reproduces
	/// the same shuffle for the same node order.
	/// </summary>
	private int _lastSeed = 1125322;

	public PipeNode[] nodes { get; private set; }
	public PipeNode[] rotated{ get; private set; }
	public List<PipeNode> queue{ get; private set; }
	
	public PipeLayoutSystem(int pipesToSwap = 1, int lastSeed = 1125322){
		rotated = new PipeNode[0];
		queue = new List<PipeNode> ();
		_pipesToSwap = pipesToSwap;
		_lastSeed = lastSeed;
	}
	
	public void Initialize(SystemManager manager){
		// Select all PipeNodes from the scene.
		nodes = GameObject.FindObjectsOfType<PipeNode>();

		List<PipeNode> newNodes = new List<PipeNode> ();
	
		// With StartupLogic present, a node with distractor ID -1 is always enabled, and any other
		// node only if its ID is listed in enableDistractorID. Without StartupLogic, each node
		// keeps its existing distractorEnabled flag.
		if (GameObject.Find ("StartupLogic") != null) {
			AdditiveLoadPipes logic = GameObject.Find ("StartupLogic").GetComponent<AdditiveLoadPipes>();
			foreach (PipeNode node in nodes) {
				if(node.m_distractorID != -1) {
					for(int i = 0; i < logic.enableDistractorID.Length; i++) {
						if (node.m_distractorID == logic.enableDistractorID[i]) {
							node.distractorEnabled = true;
							break;
						}
					}
				}
				else {
					node.distractorEnabled = true;
				}
			}
		}
		
		// Disable distractors that weren't turned on
		foreach (PipeNode node in nodes) {
			if (!node.distractorEnabled) {
				node.gameObject.SetActive(false);
			} else {
				newNodes.Add(node);
			}
		}

		nodes = new PipeNode[newNodes.Count];

		for (int i = 0; i < newNodes.Count; i++) {
			nodes[i] = newNodes[i];
		}

		// Sort by transform hierarchy - this puts the nodes in order from left to right.
		Array.Sort(nodes, delegate(PipeNode n1, PipeNode n2) {
			if(n1.transform.GetSiblingIndex() < n2.transform.GetSiblingIndex()) {
				return 1;
			} else if (n1.transform.GetSiblingIndex() > n2.transform.GetSiblingIndex()) {
				return -1;
			} 
			else return 0;
		});
	
		// Create a list to dynamically pop pipes out of.
		List<PipeNode> pipes = new List<PipeNode>();
		
		ProcessSwipesSystem swipeSystem = manager.Get<ProcessSwipesSystem>();
		
		GameObject communicator = GameObject.Find("Communicator");
		if (communicator != null) {
			_communicator = communicator.GetComponent<SceneCommunicator>();
		}
	
		if (_lastSeed == -1)
		{
			// Next's upper bound is exclusive, so the seed falls in 1..int.MaxValue-1. It is
			// written to the communicator so the same layout can be rebuilt later.
			System.Random seedGenerator = new System.Random();
			int seed = seedGenerator.Next(1, int.MaxValue);
			
			_random = new System.Random(seed);
			
			_communicator.lastSeed = seed;
		}
		else {
			_random = new System.Random(_lastSeed);
		}
		
		ProcessTapSystem tapSystem = manager.Get<ProcessTapSystem>(false);

		// Get all nodes that can actually be rotated and cache them into the pipes array.
		int m = nodes.Length;
		
		while(m-- > 0) {
			PipeNode node = nodes[m];
			if(node.states.Length > 0) {
				// Clamping keeps the index inside states; for example, initialState 5 on a node
				// with 4 states becomes 3.
				node.initialState = Mathf.Clamp(node.initialState, 0, node.states.Length - 1);
				node.transform.rotation = Quaternion.Euler(
					new Vector3(
						node.transform.rotation.eulerAngles.x,
						node.transform.rotation.eulerAngles.y,
						node.states[node.initialState]
					)
				);
				
				// Only nodes with two or more states are candidates, which guarantees the do/while
				// below can find a state different from initialState.
				if(node.states.Length > 1) {
					pipes.Add(node);
				}
				
			}
			node.state._ = node.initialState;
		
		}
		
		// Pop out how ever many pipes we need to swap and make sure they are set by add a swipe component.
		m = Mathf.Min(_pipesToSwap, pipes.Count);
		rotated = new PipeNode[m];
		
		while(m-- > 0) {
			int index = _random.Next(0, pipes.Count);
			PipeNode pipe = pipes[index];
			
			rotated[m] = pipe;
			
			int newState = -1;
			do {
				newState = _random.Next(0, pipe.states.Length);
			} while(newState == pipe.initialState);

			pipe.state._ = newState;
			
			pipe.transform.rotation = Quaternion.Euler(
				new Vector3(
					pipe.transform.rotation.eulerAngles.x,
					pipe.transform.rotation.eulerAngles.y,
					pipe.states[newState]
				)
			);
		
			Swipeable swipeable = pipe.gameObject.AddComponent<Swipeable>();
			swipeable.SetSystem(swipeSystem);
			swipeable.numSwipes = int.MaxValue;
		
			if(tapSystem != null) {
				Tappable tappable = pipe.gameObject.AddComponent<Tappable>();
				tapSystem.AddItem(tappable);
			}

			// Removing the chosen pipe stops the same node being picked twice.
			pipes.RemoveAt(index);
		}
		
		// The start node also gets input components so that a tap or swipe on it can trigger the
		// flow in ProcessPipeSwipeSystem.
		start.gameObject.AddComponent<Swipeable>().SetSystem(swipeSystem);
		
		if(tapSystem != null) {
			Tappable tappable = start.gameObject.AddComponent<Tappable>();
			tapSystem.AddItem(tappable);
		}

	}
	
	/**
	 * Solve current chain of pipes.
	 */
	public void Solve() {
		// The walk starts at the pipe's end opening, or at its start opening when the node is
		// flipped. A neighbour joins when either of its openings lies within distanceVariance; for
		// example, openings 0.6 apart with a variance of 1.0 connect. Nodes already in the queue
		// are not skipped, so the 200-step cap bounds a walk that revisits pipes.
		queue.Clear();
		queue.Add(start);

		PipeNode node = start;

		int maxIterations = 200; // Prevent infinite loop.
		// Solve solver until no paths exist to the end node.
		while(node != null && maxIterations-- > 0) {
			Vector3 endPoint = node.transform.TransformPoint((!node.flipped) ? node.pipeSize.end : node.pipeSize.start);
			for(int i = 0; i < nodes.Length; i++) {
				PipeNode newNode = nodes[i];
				if(newNode == node) {
					continue;
				}

				var distance = Vector3.Distance(endPoint, newNode.transform.TransformPoint(newNode.pipeSize.start));

				if(distance < distanceVariance) {
					queue.Add(newNode);
					node = newNode;
					node.flipped = false;
					break;

				}

				distance = Vector3.Distance(endPoint, newNode.transform.TransformPoint(newNode.pipeSize.end));
				
				if (distance < distanceVariance)
				{
					queue.Add(newNode);
					node = newNode;
					node.flipped = true;
					break;
				}


				// The walk ends only when the last node has been checked without a match.
				if(i == nodes.Length - 1) {
					node = null;
				}
				
			}
		}
		
		// The post-decrement leaves -1 only when the cap stopped the walk.
		if(maxIterations < 0) {
			Debug.Log("<color=red>RUNAWAY LOOP</color>");
		}
		
		if(_communicator != null) {
			_communicator.solved.Emit(didSolvePuzzle);
		}
	}

	/// <summary>
	/// Returns null once solved. Otherwise it takes the last queued node still at its initial
	/// state, or queue[0] if there is none, and measures from its outgoing opening. It returns the
	/// nearest pipe from rotated that is still off its initial state, or null if all are back.
	/// </summary>
	public PipeNode GetClosestUnsolved() {
		Solve();
		if (!didSolvePuzzle) {
			PipeNode lastNode = queue [0];
			for(int i = 0; i < queue.Count; i++) {
				if (queue [i].state._ == queue [i].initialState) {
					lastNode = queue [i];
				}
			}


			Vector3 endPoint = lastNode.transform.TransformPoint(lastNode.flipped ? lastNode.pipeSize.start : lastNode.pipeSize.end);
			float closest = float.MaxValue;
			int m = rotated.Length;

			PipeNode closestNode = null;

			while(m-- > 0) {
				PipeNode node = rotated[m];

				if(node.initialState != node.state._) {
					var distance = Vector3.Distance(endPoint, node.transform.position);

					if(distance < closest) {
						closestNode = node;
						closest = distance;
					}
				}
			}

			return closestNode;
		} else {
			return null;
		}
	}

	public string DumpPipeSolver() {
		string output = string.Empty;
		for(int i = 0; i < queue.Count; i++) {
			string color = (queue[i].flipped) ? "red" : "yellow";
			output += string.Format("<color={0}>{1}</color>", color, queue[i].name);
			if(i != queue.Count - 1) {
				output += "<color=white> -> </color>";
			}
		}

		return output;
	}

	public bool didSolvePuzzle {
		get {
			// The puzzle counts as solved when the chain reaches end as its last node.
			return end != null && queue != null && queue[queue.Count - 1] == end;
		}
	}

	public void Dispose() {
		
	}

	public void Step () {
		
	}

}
