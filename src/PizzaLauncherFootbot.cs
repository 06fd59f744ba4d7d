/*
 * Controls one parachuting footbot. It starts invulnerable at the speed the spawner set, drops to
 * speed 1 after lifetime, then eases down to a quarter of its speed after timeToSlow. It is
 * destroyed when it falls below the screen, and in dojo mode an undefeated footbot that falls away
 * counts as a strike. On destroy it removes itself from the spawn system's items.
 */
using UnityEngine;
using Bombe;
using Spine.Unity;

public class PizzaLauncherFootbot : MonoBehaviour
{
	private SystemManager _manager;
	private bool _defeated = false;

	private float timeSinceSpawn;
	private bool _invulnerable = true;
	private float lifetime = 1f;
	public float timeToSlow = 2f;
	private bool _slowed = false;

	private AnimatedFloat _speedScale;
	public float driftScale = 0f;

	protected bool _firstUpdate = true;

	public bool isDefeated { get { return _defeated; } }
	public bool isInvulnerable { get { return _invulnerable; } }
	public float speedScale { get { return _speedScale._; } }

	// Use this for initialization
	void Awake ()
	{
		_manager = Camera.main.GetComponent<PizzaLauncherLevelSystems>().systems;
		timeSinceSpawn = Time.time;
		_speedScale = new AnimatedFloat(2);
	}

	public void SetSpeed(float f)
    {
		_speedScale._ = f;
    }

	public void Defeat()
	{
		_defeated = true;
		GetComponentInChildren<SkeletonAnimation>().state.SetAnimation(0, "ParachuteDeath", true);

		SimPhysics phys = gameObject.GetComponent<SimPhysics>();
		phys.mass = 1f;
		phys.velocity.y = 5f;
		phys.velocity.x = Random.Range(-2f, 2f);
		phys.angularVelocity.z = Random.Range(-2f, 2f);
	}

	// Update is called once per frame
	void Update ()
	{
		if(_firstUpdate) {
			// Advances the skeleton by a random 0 to 1 seconds on the first update, so each
			// footbot starts at a different point in its animation.
			GetComponentInChildren<SkeletonAnimation>().Update(Random.value);
			_firstUpdate = false;
		}

		_speedScale.Update(Time.deltaTime);
		// A timeToSlow of 0 ends invulnerability on the first update, and the check below then
		// never slows the footbot.
		if(_invulnerable && (timeToSlow == 0 ||Time.time - timeSinceSpawn > lifetime)) {
			_invulnerable = false;
			_speedScale._ = 1;
		}

		if(timeToSlow != 0 && !_slowed && Time.time - timeSinceSpawn > timeToSlow) {
			_slowed = true;
			Script scr = Camera.main.gameObject.AddComponent<Script>().UseFixedUpdate().DestroyOnComplete();
			scr.Run(
				new Sequence( 
					new AnimateTo(_speedScale, Mathf.Max(0.25f*_speedScale._, 0.25f), 1, Ease.QuadOut)
				       	)
				);
		}

		// A viewport y below -0.1 puts the footbot a tenth of the view height below the bottom
		// edge.
		if(Camera.main.WorldToViewportPoint(transform.position).y < -0.1f) {
			if (GlobalSystems.Get<DojoSystem>().isDojo && !_defeated)
            {
				_manager.Get<EndPizzaLauncherGameSystem>().EndGameDojo();
			}
			Destroy(gameObject);
		}
	}

	void OnDestroy() {
		if(_manager != null && _manager.Get<PizzaLauncherSpawnSystem>() != null && _manager.Get<PizzaLauncherSpawnSystem>().items.Contains(gameObject)) {
			_manager.Get<PizzaLauncherSpawnSystem>().RemoveItem(gameObject);
		}
	}
}
