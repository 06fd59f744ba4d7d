/*
 * Switches the boss to its vulnerable phase when a "bossVulnerable" area-of-effect item appears
 * after boss end items have spawned. It then runs a script that plays the numbered vulnerability
 * sounds in sequence. In parallel, after 1.5 seconds, the boss character's Swipeable is re-enabled
 * with one swipe and a 0.1 cooldown. The script is advanced by the manager's step time each step,
 * including the step that starts it.
 */
using Bombe;

public class ProcessBossHitBySpecialAOE : Disposable, IStepSystem, ISystem {
	protected BossControllerSystem _boss;
	protected SpawnBossEndItemSystem _endItemSystem;
	protected SystemManager _manager;
	protected ScriptRunner _script = new ScriptRunner();
	protected ProcessAOESystem _aoeSystem;
	protected SoundSystem _sound;
	protected ProcessSwipesSystem _swipeSystem;
	protected bool _exiting;

	public ProcessBossHitBySpecialAOE () {
	}

	public void Initialize (SystemManager manager)
	{
		_manager = manager;
		_boss = manager.Get<BossControllerSystem>(true);
		_endItemSystem = manager.Get<SpawnBossEndItemSystem>(true);
		_aoeSystem = manager.Get<ProcessAOESystem>(true);
		_sound = manager.Get<SoundSystem>(true);
		_swipeSystem = manager.Get<ProcessSwipesSystem>(true);
	}

	public void Step () {
		if(_endItemSystem.spawnCount > 0 && !_boss.vulnerable) {
			for (int i = 0; i < _aoeSystem.items.Count; i++) {
				var item = _aoeSystem.items[i];
				UnityEngine.Debug.Log("Area of effect spawned!");
				if(item.triggerName == "bossVulnerable") {
					UnityEngine.Debug.Log("Found boss vulnerable.");
					var seq = new Sequence();
					// Counts up from 1 until the first missing name, so with bossVulnerable1 and
					// bossVulnerable2 present and bossVulnerable3 absent two sounds play; if
					// bossVulnerable1 is absent the sequence is empty.
					for (int j = 1; _sound.manager.HasSound("bossVulnerable" + j); j++) {
						seq.Add(new PlaySndMan(_sound.manager.GetSound("bossVulnerable" + j), 1.0f));
					}

					_script.Run(new Parallel(
						seq,
						new Sequence(
							new Delay(1.5f),
							new CallFunction(() => {
								var swipeable = _boss.view.character.GetComponent<Swipeable>();
								swipeable.cooldownTime = 0.1f;
								swipeable.numSwipes = 1;
								swipeable.enabled = true;
							})
						)
					));

					// Marks the boss vulnerable immediately, while the swipe re-enable waits for
					// the delay.
					_boss.SetVulnerable(true);
				}
			}
		}

		if(_script.running) {
			_script.Update(_manager.stepDeltaTime);
		}
	}

	public void Dispose () {
		_manager = null;
		_sound = null;
		_script = null;
	}
}
