/*
 * A projectile that lives for two seconds and defeats parachute footbots it touches. Each hit
 * raises its combo and, once the tutorial is complete, adds the combo to the score. A hit also
 * plays sounds and voice lines and spawns floating score text on the overlay canvas. When
 * destroyed without a hit, it turns aim assist on and counts a missed swipe; either way it records
 * its combo. Update finds the spawn system and tracker lazily, destroys the projectile after its
 * lifetime, and turns it to face its direction of travel.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class PizzaProjectile : MonoBehaviour {

    /// <summary>
    /// Seconds, measured against Time.time from the moment Start runs.
    /// </summary>
    private float lifetime = 2;
    private List<SliceScore> _scores;

    private float timeSinceSpawn;
    /// <summary>
    /// Cap for the score text size that grows with the combo.
    /// </summary>
    private const int MAX_FONT_SIZE = 128;
    private const int MIN_FONT_SIZE = 64;
    private SimPhysics _physics;
    private float lastY;
    private float lastX;
    private int _combo;
    private ScoreUIPizzaLauncher _scoreUI;
    private PizzaLauncherSpawnSystem _spawnSystem;
    private bool _triggerEntered;
    private SessionTrackingSystem _tracker;
    private SystemManager _systems;

    public AudioSource[] m_sfxHits;

	// Use this for initialization
	void Start () 
    {
        // Holds the spawn time itself, not an elapsed time; Update subtracts it from Time.time.
        timeSinceSpawn = Time.time;
        lastY = 0f;
        lastX = 0f;
        _scores = new List<SliceScore>();
        _scoreUI = GameObject.Find("ScoreUIPizzaLauncher").GetComponent<ScoreUIPizzaLauncher>();

        // The shared SystemManager comes from the main camera's PizzaLauncherLevelSystems.
        _systems = Camera.main.GetComponent<PizzaLauncherLevelSystems>().systems;
	}
	
    void OnTriggerEnter(Collider other )
    {
        // Only footbots that are neither defeated nor invulnerable count, so a footbot is scored
        // at most once before Defeat marks it.
        if (other.tag == "ParachuteFootBot" && !other.GetComponent<PizzaLauncherFootbot>().isDefeated && !other.GetComponent<PizzaLauncherFootbot>().isInvulnerable)
        {
            _triggerEntered = true;
            
            // Relies on Update having already found the spawn system.
            _spawnSystem.signalSetAimAssist.Emit(false);



            other.GetComponent<PizzaLauncherFootbot>().Defeat();

            GameObject go = GameObject.Instantiate(Resources.Load("Particles_PizzaLauncherHit") as GameObject);
            go.transform.position = transform.position;

            GameObject trail = GameObject.Instantiate(Resources.Load("Particles_ParachuteFootbotTrail") as GameObject);
            trail.transform.SetParent(other.transform)
                ;
            trail.transform.localPosition = Vector3.zero;

            if( _tracker != null && _tracker.session != null )
                _tracker.session.AddSwipe( "parachuteFootbot", "Standard", 1 );

            // The nth hit by one projectile scores n points, so three hits give 1 + 2 + 3 = 6.
            _combo += 1;

            // Hit 1 plays sound 0, hit 2 plays sound 1 and later hits play sound 2, so at least
            // three sources are needed.
            m_sfxHits[Mathf.Clamp(_combo-1, 0, 2)].Play();

            if (_spawnSystem.tutorialComplete)
            {
                _scoreUI.score += _combo;

                if (_tracker != null && _tracker.session != null)
                    _tracker.session.score = _scoreUI.score;

                // Score equals 1 only on the first point of a game; later lines wait until
                // timeNextVO has passed, and every line pushes it 10 seconds on.
                if (_scoreUI.score == 1)
                { 
                    _spawnSystem.sounds.Play("gameplay_humorous");
                    _spawnSystem.timeNextVO = Time.time + 10;
                }
                else if (Time.time > _spawnSystem.timeNextVO)
                {
                    _spawnSystem.sounds.Play("gameplay_encourage" + Random.Range(1,4));
                    _spawnSystem.timeNextVO = Time.time + 10;
                }
            }

            // Create the score icons.

            GameObject scorePrefab = Resources.Load<GameObject>("ScoreTextPrefab");

            GameObject target = GameObject.Find("CanvasOverlay");


            GameObject scoreObject = GameObject.Instantiate(scorePrefab);
            scoreObject.name = "Score_" + _combo;
            scoreObject.transform.SetParent(target.transform);

            RectTransform quadRect = target.GetComponent<RectTransform>();

            // Viewport coordinates run 0 to 1 and are scaled by the canvas size and scale; for
            // example x 0.5 on a 1920-wide canvas at scale 1 gives 960.
            Vector2 screenPos = Camera.main.WorldToViewportPoint(new Vector3(other.transform.position.x, other.transform.position.y, other.transform.position.z));

            scoreObject.GetComponent<RectTransform>().position = new Vector2(screenPos.x * quadRect.sizeDelta.x * quadRect.localScale.x, screenPos.y * quadRect.sizeDelta.y * quadRect.localScale.y);

            Text text = scoreObject.GetComponent<Text>();
            text.horizontalOverflow = HorizontalWrapMode.Overflow;
            text.verticalOverflow = VerticalWrapMode.Overflow;

            text.font = (Font)Resources.Load("Molot");
            text.fontSize = 16;

            // The combo is at least 1 here, so the text always reads as a green "+n".
            text.text = (_combo > 0) ? "+" + _combo : _combo.ToString();
            text.color = (_combo > 0) ? Color.green : Color.red;

            // Combo 1 gives 64, combo 2 gives 96, and combo 3 or more reaches the 128 cap.
            int fontSize = 32 * _combo + 32;
            text.fontSize = (fontSize <= MAX_FONT_SIZE) ? fontSize : MAX_FONT_SIZE;

            SliceScore sliceScore = scoreObject.AddComponent<SliceScore>();
            sliceScore.m_Animation = SliceScore.ScoreAnimaiton.Splatter();

            _scores.Add(sliceScore);
        }
    }

    void OnDestroy()
    {
        // A projectile that scored no hit emits true on the aim-assist signal and counts as a
        // missed swipe.
        if(!_triggerEntered)
        {
            _spawnSystem.signalSetAimAssist.Emit(true);

            if (_tracker != null && _tracker.session != null)
            {
                _tracker.session.missedSwipes++;

                // Plays the fail line on every third miss of the session: the 3rd, 6th, 9th and so
                // on.
                if (_tracker.session.missedSwipes % 3 == 0)
                    _spawnSystem.sounds.Play("gameplay_fail");
            }
        }


        // Records the combo for hits and misses alike, so a miss adds a combo of 0.
        if( _tracker != null && _tracker.session != null )
            _tracker.session.AddCombo( _combo );
    }
	
	// Update is called once per frame
	void Update () 
    {
        // Looks the systems up each frame until the spawn system exists, because it may be created
        // after this projectile.
        if(_spawnSystem == null)
        {
            if(_systems.Get<PizzaLauncherSpawnSystem>() != null)
            {
                _spawnSystem = _systems.Get<PizzaLauncherSpawnSystem>();

                _tracker = _systems.Get<SessionTrackingSystem>(false);
            }
        }
        
        if(Time.time - timeSinceSpawn > lifetime)
        {
            // Destroy takes effect at the end of the frame, so the rest of this Update still runs.
            Destroy(gameObject);
        }

        // SimPhysics may be added after Start, so it is looked up every frame until found.
        if(_physics == null && gameObject.GetComponent<SimPhysics>())
        {
            _physics = gameObject.GetComponent<SimPhysics>();
        }

        
        if(_physics != null)
        {
            // Once the projectile has moved more than 1 unit in XY from the stored point, it faces
            // along that displacement and stores the new point; lastX and lastY start at 0, so the
            // first heading is measured from the origin.
            if(Vector3.Distance(new Vector3(transform.position.x, transform.position.y, 0), new Vector3(lastX, lastY, 0)) > 1)
            {
                float y = transform.position.y - lastY;
                float x = transform.position.x - lastX;
                // Atan2 returns radians; multiplying by 180/π gives the z rotation in degrees.
                transform.eulerAngles = new Vector3(0, 0, Mathf.Atan2(y, x) * 180 / Mathf.PI);
                lastX = transform.position.x;
                lastY = transform.position.y;
            }
            else if(lastX != transform.position.x)
            {
                // Short moves turn the projectile toward the stored point's direction without
                // updating it, and only when both x and y have changed.
                if(lastY != transform.position.y)
                {
                    float y = transform.position.y - lastY;
                    float x = transform.position.x - lastX;
                    transform.eulerAngles = new Vector3(0, 0, Mathf.Atan2(y, x) * 180 / Mathf.PI);
                }
            }
        }
	}
}
