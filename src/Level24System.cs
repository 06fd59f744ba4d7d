/*
 * Plays the one-off voice lines of the level that adds it, all from Step. The two shake intro
 * clips play in sequence once a pizzaShake item has spawned. The humorous line plays past half the
 * round, and end_approaching plays past roundTime/1.333f. Each line has its own bool flag, so it
 * fires once per system instance.
 */
using UnityEngine;
using Bombe;
using LANNEVAN.Sound;

public class Level24System
	: Disposable, IStepSystem, ISystem
{
	SystemManager _manager;

	public SndMan sounds;

    private bool _playedHumorous;
    private bool _endApproaching;
    bool _playIntro;

	// Need empty constructor to work with SystemManager
	public Level24System() {}

	public void Initialize(SystemManager manager)
	{
		_manager = manager;
	    sounds = Camera.main.GetComponent<SndMan>();

	}
	public void Step()
	{
        // The enabled check comes first, so spawnedItems is searched only while the spawn system
        // is enabled. The flag is set before the script is created, so later steps do not add
        // another Script component.
        if (!_playIntro && _manager.Get<SpawnWaveSystem>(true).enabled && _manager.Get<SpawnWaveSystem>(true).spawnedItems.Contains("pizzaShake"))
        {
            _playIntro = true;
            // The Script sits on the main camera's GameObject, ticks in fixed update and removes
            // itself once the sequence has finished.
            var script = Camera.main.gameObject.AddComponent<Bombe.Script>().UseFixedUpdate().DestroyOnComplete();
            script.Run(new Bombe.Sequence(new Bombe.PlaySndMan(sounds.GetSound("gameplay_shakeintro"), 1), new Bombe.PlaySndMan(sounds.GetSound("gameplay_shakeintro2"), 1)));
        }

        if (!_playedHumorous && _manager.Get<GameClockSystem>(true).elapsedSeconds > _manager.Get<EndTimedGameSystem>(true).roundTime/2)
        {
            _playedHumorous = true;
            sounds.Play("gameplay_humorous");
        }


        if (!_endApproaching && _manager.Get<GameClockSystem>(true).elapsedSeconds > _manager.Get<EndTimedGameSystem>(true).roundTime/1.333f)
	    {
            _endApproaching = true;
            sounds.Play("end_approaching");
	    }
	}


    #region Bombe.Disposable overrides
	public void Dispose()
	{
	}
	#endregion
}
