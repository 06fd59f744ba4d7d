/*
 * Carries the signals and settings shared between the pipe scenes, and persists across scene
 * loads.
 */
using UnityEngine;
using Bombe;
using System;

/**
 * Context-specific script for communicating between scenes.
 * 
 * Example:
 * Communicate a completion of a scene.
 * 
 * completed = new Signal<bool>();
 */
public class SceneCommunicator: MonoBehaviour {
	public Signal<bool> completed { get; protected set; }
	public Signal<bool> solved { get; protected set; }
	public Signal<bool> flowed { get; protected set; }
	public Signal flowComplete { get; protected set; }
	public Signal gameComplete { get; protected set; }
	public Signal<int> scored { get; protected set; }
	public Signal<string, int> mouserSwiped { get; protected set; }
	public int pipesToShuffle = 1;
	public int seed = -1;
	public int lastSeed = -1;
	public bool didFirstLevel = false;
	
	/// <summary>
	/// The signals are created in the constructor, so they exist before Awake or any listener
	/// connects.
	/// </summary>
	public SceneCommunicator(){
		completed = new Signal<bool> ();
		solved = new Signal<bool> ();
		flowed = new Signal<bool> ();
		scored = new Signal<int> ();
		mouserSwiped = new Signal<string, int> ();
		flowComplete = new Signal ();
		gameComplete = new Signal ();
	}

	public int GetLastSeed() {
		return lastSeed;
	}

	public void RandomizeSeed() {
		// Next's upper bound is exclusive, giving a seed in 1..int.MaxValue-1, the same range
		// PipeLayoutSystem uses when it generates one itself.
		lastSeed = new System.Random ().Next (1, int.MaxValue);
	}

	void Awake(){
		// This keeps the object, and with it every signal connection and didFirstLevel, alive when
		// a new scene loads.
		DontDestroyOnLoad (this.gameObject);
	}
}
