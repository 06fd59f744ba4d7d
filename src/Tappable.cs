/*
 * Looks up ProcessTapSystem from the assigned engine on Start; without an engine it stays null.
 */
using UnityEngine;
using Bombe;
using LANNEVAN.Util;

public class Tappable : MonoBehaviour
{
	public LevelSystems 		engine;
	
	protected ProcessTapSystem	_system;
	
	public void Start()
	{
		if(engine != null) 
		{
			_system = engine.systems.Get<ProcessTapSystem>();
		}
	}
}
