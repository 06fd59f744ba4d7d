/*
 * Spawns one ParachuteFootBot at each position in m_footbotPositions and tunes each one from the
 * spawn system's speedMultiplier, which Start must look up first.
 */
using UnityEngine;

public class ParachuteFootBotPattern : MonoBehaviour
{
	public Vector3[] m_footbotPositions;
	public float m_driftScale;
	public float m_speedScale = 2f;
	public float m_timeToSlow = 2f;

	private PizzaLauncherLevelSystems _levelSystems;
	private PizzaLauncherSpawnSystem _spawnSystem;

	// Use this for initialization
	void Start ()
	{
		_levelSystems = Camera.main.GetComponent<PizzaLauncherLevelSystems>();
		_spawnSystem = _levelSystems.systems.Get<PizzaLauncherSpawnSystem>();
	}
	
	public GameObject[] Spawn()
	{
		GameObject[] spawnedFootbots = new GameObject[m_footbotPositions.Length];
		for (int i = 0; i < m_footbotPositions.Length; i++)
		{
			GameObject footbot = Instantiate((Resources.Load("ParachuteFootBot") as GameObject));
			// A higher speedMultiplier lowers the footbot's speed: m_speedScale 2 with a
			// multiplier of 1.5 gives 1.5, and any result below zero is clamped to 0.
			float modifiedSpeed = m_speedScale - (_spawnSystem.speedMultiplier-1f);
			footbot.GetComponent<PizzaLauncherFootbot>().SetSpeed(modifiedSpeed < 0f? 0f: modifiedSpeed); //m_speedScale - spawn speed multiplier = active speed

			// The time to slow falls the same way. A clamped 0 makes the footbot drop
			// invulnerability on its first update and never slow down.
			float modifiedTimetoSlow = m_timeToSlow - (_spawnSystem.speedMultiplier - 1f);
			footbot.GetComponent<PizzaLauncherFootbot>().timeToSlow = modifiedTimetoSlow < 0f ? 0f : modifiedTimetoSlow; //m_timeToSlow - spawn speed multiplier = active time to slow
			
			footbot.GetComponent<PizzaLauncherFootbot>().driftScale = m_driftScale;
			footbot.transform.position = m_footbotPositions[i];
			spawnedFootbots[i] = footbot;
		}
		return spawnedFootbots;
	}

	// Update is called once per frame
	void Update ()
	{
	
	}
}
