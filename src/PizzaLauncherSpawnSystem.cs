/*
 * Spawns waves of parachute footbots and moves them each step. The constructor takes the spawn
 * controller from the main camera. Initialize seeds the random source, creates the item list and
 * the aim-assist signal, and starts play at once in dojo mode. Step spawns a new wave when forced,
 * on frame 1, or when every tracked footbot is defeated, then moves all items unless movement is
 * paused. Other code removes items through RemoveItem.
 */
using UnityEngine;
using System.Collections.Generic;
using Bombe;
using LANNEVAN.Sound;

public class PizzaLauncherSpawnSystem : Disposable, IStepSystem, ISystem
{
    public bool enabled = true;
    public SndMan sounds;
    public List<GameObject> items { get; private set; } 
    public bool pauseMovement;
    public float speedMultiplier = 1f;
    public bool tutorialComplete;

    private SystemManager _manager;
    private System.Random _random;
    private PizzaLauncherSpawnController _spawnController;
    public float timeNextVO;

    public PizzaLauncherSpawnSystem()
    {
        // Runs before Initialize, so the main camera and its spawn controller must exist when the
        // system is constructed.
        _spawnController = Camera.main.GetComponent<PizzaLauncherSpawnController>();
    }

    #region IStepSystem implementation

    /// <summary>
    /// A fixed seed gives the same sequence of pattern choices each run, unless ResetRandom is
    /// given another seed.
    /// </summary>
    private int _seed = 32351651;
    private int _numSpawns;
    public Signal<bool> signalSetAimAssist;

    public void Initialize(SystemManager manager)
    {
        // Runs before the list and sounds are set, using the current _seed.
        this.ResetRandom();

        _manager = manager;
        items = new List<GameObject>();
        sounds = Camera.main.GetComponent<SndMan>();
        // Keeps the first voice line at least 15 seconds away.
        timeNextVO = Time.time + 15f;

        signalSetAimAssist = new Signal<bool>();

        // StartGameDojo matches StartGame, except that it does not enable the GameClockSystem.
        if (GlobalSystems.Get<DojoSystem>().isDojo._)
            StartGameDojo();
    }

    public void Step()
    {
        if(enabled)
            SpawnFootbots();
        
        if(!pauseMovement)
            MoveFootbots();
    }
    #endregion

    public void StartGame()
    {
        // Emits false on the aim-assist signal when play starts.
        signalSetAimAssist.Emit(false);
        timeNextVO = Time.time + 15f;
        _manager.Get<GameClockSystem>().enabled = true;
        sounds.Play("gameplay_intro");
        pauseMovement = false;
        enabled = true;
        tutorialComplete = true;
    }
    public void StartGameDojo()
    {
        signalSetAimAssist.Emit(false);
        timeNextVO = Time.time + 15f;
        sounds.Play("gameplay_intro");
        pauseMovement = false;
        enabled = true;
        tutorialComplete = true;
    }

    public void SpawnFootbots(bool forceSpawn = false)
    {
        if (forceSpawn || _manager.frameNum == 1 || SpawnReady())
        {
            SimulatePhysicsSystem physics = _manager.Get<SimulatePhysicsSystem>();

            // With the default thresholds 3 and 6, spawns 0 to 2 use level 0, spawns 3 to 5 use
            // level 1, and later spawns use level 2.
            int level = _numSpawns < _spawnController.m_spawnsUntilMedium ? 0 : _numSpawns < _spawnController.m_spawnsUntilHard ? 1 : 2;

            if (GlobalSystems.Get<DojoSystem>().isDojo._ && level > 0)
                speedMultiplier += 0.2f * level / _numSpawns;

            GameObject[] spawnedObjects = _spawnController.Spawn(level, _random);

            foreach (GameObject go in spawnedObjects)
            {
                go.GetComponent<Collider>().isTrigger = true; // Collider makes them collide with teleporter.

                SimPhysics sim = go.AddComponent<SimPhysics>();
                sim.mass = 0.0f;
                sim.SetPhysicsSystem(physics);

                items.Add(go);
            }

            // Counted per wave, not per object, so a pattern that makes several footbots advances
            // difficulty by one.
            ++_numSpawns;
        }
    }

    /// <summary>
    /// Returns true on an empty list. Every item must carry a PizzaLauncherFootbot, because the
    /// component is used without a null check.
    /// </summary>
    public bool SpawnReady()
    {
        foreach (GameObject go in items)
        {
            PizzaLauncherFootbot footbot = go.GetComponent<PizzaLauncherFootbot>();
            if (!footbot.isDefeated)
                return false;
        }
        return true;
    }

    public void SpawnFootbotCustom(Vector3 position)
    {
        
        SimulatePhysicsSystem physics = _manager.Get<SimulatePhysicsSystem>();
        // Loads the ParachuteFootBot prefab from Resources; this path does not touch _numSpawns,
        // so it has no effect on difficulty.
        GameObject newFootBot = GameObject.Instantiate(Resources.Load("ParachuteFootBot") as GameObject);
        newFootBot.transform.position = position;

        newFootBot.GetComponent<Collider>().isTrigger = true; // Collider makes them collide with teleporter.

        SimPhysics sim = newFootBot.AddComponent<SimPhysics>();
        sim.mass = 0.0f;
        sim.SetPhysicsSystem(physics);

        items.Add(newFootBot);
    }

    public void MoveFootbots()
    {
        for( int i = 0; i < items.Count; ++i )
        {
            GameObject item = items[ i ];

            float speedScale = 1f;
            float driftScale = 1f;

            if(item.GetComponent<PizzaLauncherFootbot>() != null)
            {
                speedScale = item.GetComponent<PizzaLauncherFootbot>().speedScale;
                driftScale = item.GetComponent<PizzaLauncherFootbot>().driftScale;
            }

            // Cosine of the frame number taken as degrees repeats every 360 frames; i*15 shifts
            // each item 15 degrees, and the swing is ±0.02 * driftScale.
            float xDrift = 0.02f * driftScale * Mathf.Cos(((_manager.frameNum + i*15) * Mathf.PI) / 180f);
            // Per-step fall is -0.035*speedScale plus -0.035*(speedMultiplier - 1); for example
            // speedScale 1 and multiplier 1.2 give -0.035 - 0.007 = -0.042.
            item.transform.Translate(new Vector3(xDrift, -0.035f*speedScale + (-0.035f*speedMultiplier + 0.035f), 0));
        }
    }

    public void RemoveItem( GameObject go )
    {
        // Only stops tracking the object; it is not destroyed here.
        items.Remove( go );
    }

    public void ResetRandom(int seed = -1)
    {
        // A seed below 0 keeps the current seed, so this call restarts the same pattern sequence.
        if(seed > -1)
            _seed = seed;

        _random = new System.Random(_seed);
    }

    #region Disposable implementation
    public void Dispose()
    {
        // Leaves items null afterwards, so Step, SpawnReady and RemoveItem must not be called
        // after Dispose.
        items.Clear();
        items = null;
    }
    #endregion

}
