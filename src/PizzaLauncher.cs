/*
 * Drives the launcher on screen: it turns to the angles sent on PizzaLauncherInputSystem's swipe
 * signal, plays aim-up or aim-down sounds, and fires a physics-simulated pizza at the shot angle.
 * The level systems are looked up lazily in Update, once PizzaLauncherLevelSystems is present and
 * enabled. The spawn system's aim-assist signal fades the aim particles in or out through an
 * animated alpha.
 */
using UnityEngine;
using Bombe;

public class PizzaLauncher : MonoBehaviour
{
	private bool addedSystems = false;
	private PizzaLauncherInputSystem pizzaLauncherInputSystem;
	private PizzaLauncherSpawnSystem pizzaLauncherSpawnSystem;
	private SystemManager manager;

	private Transform shootPosition;
	private ParticleSystem _particleAim;

	private AnimatedFloat _particleAlpha;

	public float m_projectileSpeed = 22f;
	public float m_mass = 3f;

	public AudioSource m_sfxAimUp;
	public AudioSource m_sfxAimDown;
	public AudioSource m_sfxLauncherBounce;

	private float _durSinceSwiped = 0;

	// Use this for initialization
	void Start ()
	{
		// Each change of the alpha re-simulates the aim particles and writes the new alpha into
		// their start color.
		_particleAlpha = new AnimatedFloat(1);
		_particleAlpha.changed.Connect((old, curr) => {
			_particleAim.Simulate(100f, false, true);
			_particleAim.startColor = new Color(_particleAim.startColor.r,
			                                    _particleAim.startColor.g,
			                                    _particleAim.startColor.b,
			                                    _particleAlpha._);
		});

		shootPosition = transform.FindChild("ShootPosition");
		_particleAim = shootPosition.GetChild(0).GetComponent<ParticleSystem>();
		_particleAim.Pause();
		SetAimAssist(true);

		if (m_pizzaAnimator == null)
			m_pizzaAnimator = GameObject.Find("PizzaLauncher").GetComponent<Animator>();
	}

	// Update is called once per frame
	void Update ()
	{
		if (GlobalSystems.Get<PauseSystem>().isPaused)
        {
			m_sfxAimDown.mute = true;
			m_sfxAimUp.mute = true;
		}

		if(_particleAlpha != null) {
			_particleAlpha.Update(Time.deltaTime);
		}

		// Connects to the level systems only once. The aim animation starts at 0.5, which matches
		// the input system's default 45 degrees under OnSwiped's rot / 90 mapping.
		if(!addedSystems && Camera.main.GetComponent<PizzaLauncherLevelSystems>() != null && Camera.main.GetComponent<PizzaLauncherLevelSystems>().enabled)
		{
			addedSystems = true;
			pizzaLauncherInputSystem = Camera.main.GetComponent<PizzaLauncherLevelSystems>().systems.Get<PizzaLauncherInputSystem>();
			pizzaLauncherSpawnSystem = Camera.main.GetComponent<PizzaLauncherLevelSystems>().systems.Get<PizzaLauncherSpawnSystem>();
			manager = Camera.main.GetComponent<PizzaLauncherLevelSystems>().systems;
			pizzaLauncherInputSystem.signalInputSwipe.Connect (OnSwiped);
			pizzaLauncherInputSystem.signalInputShoot.Connect (OnShoot);
			pizzaLauncherSpawnSystem.signalSetAimAssist.Connect (SetAimAssist);
			m_pizzaAnimator.Play("Aim", 0, 0.5f);
		}

		// Both aim sounds are muted once 0.25 seconds pass without a swipe, so they play only
		// while the launcher is moving.
		_durSinceSwiped += Time.deltaTime;
		if(_durSinceSwiped > 0.25f)
        {
			m_sfxAimDown.mute = true;
			m_sfxAimUp.mute = true;
		}
	}

	private bool _aimAssist = true;
	public void SetAimAssist(bool enable)
	{
		// Either way the alpha fades over 0.5 seconds on a Script component that is removed when
		// done. Disabling clears _aimAssist at once, so swipes stop re-simulating the particles
		// while they fade out.
		if(!enable)
		{
			_aimAssist = false;
			Script scr = gameObject.AddComponent<Script>().DestroyOnComplete();
			scr.Run(
				new Sequence( 
					new AnimateTo(_particleAlpha, 0f, .5f, Ease.QuadOut)
					)
				);
		}
		else
		{
			Script scr = gameObject.AddComponent<Script>().DestroyOnComplete();
			scr.Run (
				new Sequence( 
					new AnimateTo(_particleAlpha, 1f, .5f, Ease.QuadOut)
					)
				);
			_aimAssist = true;
		}
	}

	/// <summary>
	/// Reconnects the swipe and shoot handlers to another level's input system and keeps the spawn
	/// system connection made in Update.
	/// </summary>
	public void ResetInput(LevelSystems levelSystem)
	{
		pizzaLauncherInputSystem = levelSystem.systems.Get<PizzaLauncherInputSystem>();
		manager = levelSystem.systems;
		pizzaLauncherInputSystem.signalInputSwipe.Connect (OnSwiped);
		pizzaLauncherInputSystem.signalInputShoot.Connect (OnShoot);
	}

	public Animator m_pizzaAnimator;

	private void OnSwiped(float rot) {
		_durSinceSwiped = 0;
		// A rising angle unmutes the aim-up sound, and any other angle unmutes the aim-down sound.
		if (transform.eulerAngles.z < rot)
		{
			m_sfxAimDown.mute = true;
			m_sfxAimUp.mute = false;
		}
		else
		{
			m_sfxAimUp.mute = true;
			m_sfxAimDown.mute = false;
		}

		transform.eulerAngles = new Vector3(0f, 0f, rot);
		// Maps the angle onto the Aim clip: 45 degrees gives normalized time 0.5, and 90 degrees
		// gives its end.
		m_pizzaAnimator.Play ("Aim", 0, rot / 90f);
		if (_aimAssist) {
			_particleAim.Simulate(100f, false, true);
		}
	}

	private void OnShoot(float rot) {
		SimulatePhysicsSystem physics = manager.Get<SimulatePhysicsSystem>();

		GameObject pizza = Instantiate((Resources.Load("PizzaProjectilePrefab") as GameObject));
		// Each pizza goes under ProjectileContainer, whose child count EndPizzaLauncherGameSystem
		// compares with the simulated items.
		pizza.transform.SetParent(GameObject.Find("ProjectileContainer").transform);
		pizza.GetComponent<Collider> ().isTrigger = true;
		SimPhysics pizzaSim = pizza.AddComponent<SimPhysics>();
		pizzaSim.mass = m_mass;
		pizzaSim.SetPhysicsSystem(physics);
		pizza.transform.position = new Vector3(shootPosition.position.x, shootPosition.position.y, 0f);
		pizza.transform.eulerAngles = new Vector3(0f, 0f, rot);

		// The velocity follows the shot angle: at 45 degrees and speed 22, both components are
		// about 15.56.
		float speed = m_projectileSpeed;
		pizzaSim.velocity = new Vector3 (
				Mathf.Cos (Mathf.Deg2Rad*rot) * speed,
		        Mathf.Sin (Mathf.Deg2Rad*rot) * speed
			);
	}
}
