/*
 * Animates a floating score label. Each frame, Update samples the curves of a ScoreAnimaiton at
 * the elapsed time m_Time to set position, z rotation, x/y scale and the Text alpha, and it
 * destroys the object once m_Time passes m_EndTime. The animation comes from one of three factory
 * presets, or falls back to ExplodeUp in Start. Positions are offsets from the starting position,
 * or absolute when m_AbsolutePositinging is set.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class SliceScore : MonoBehaviour
{
    /// <summary>
    /// Six curves keyed by time in seconds. Position values are offsets or absolute coordinates
    /// depending on m_AbsolutePositinging, and rotation is in degrees about z.
    /// </summary>
    [Serializable]
    public class ScoreAnimaiton
    {
        public AnimationCurve m_Alpha;
        public AnimationCurve m_XPosition;
        public AnimationCurve m_YPosition;
        public AnimationCurve m_Rotation;
        public AnimationCurve m_XScale;
        public AnimationCurve m_YScale;
        
        /// <summary>
        /// Private, so instances come only from the factory methods below.
        /// </summary>
        private ScoreAnimaiton() { }

        /// <summary>
        /// Over one second the label fades from 1 to 0, drifts 1 unit right, eases 1 unit up, turns
        /// to 30 degrees and grows from zero to full scale.
        /// </summary>
        public static ScoreAnimaiton ExplodeUp()
        {
            ScoreAnimaiton a = new ScoreAnimaiton();

            a.m_Alpha = AnimationCurve.Linear(0, 1, 1, 0);
            a.m_XPosition = AnimationCurve.Linear(0, 0, 1, 1);
            a.m_YPosition = AnimationCurve.EaseInOut(0, 0, 1, 1);
            a.m_Rotation = AnimationCurve.Linear(0, 0, 1, 30);
            a.m_XScale = AnimationCurve.EaseInOut(0, 0, 1, 1);
            a.m_YScale = AnimationCurve.EaseInOut(0, 0, 1, 1);
            
            return a;
        }

        public static ScoreAnimaiton Splatter()
        {
            ScoreAnimaiton a = new ScoreAnimaiton();

            // Integer Range excludes its maximum, so rot is -30 to 29 and side is -1 or 0.
            int rot = UnityEngine.Random.Range(-30, 30);
            int side = UnityEngine.Random.Range(-1, 1);

            // Each curve moves during the first 0.3 seconds and then holds through a second key at
            // 1 second. Only alpha changes after 0.3, falling from 1 to 0 by time 1.
            a.m_Alpha = AnimationCurve.Linear(0, 1, 0.3f, 1);
            a.m_Alpha.AddKey(new Keyframe(1f, 0f));

            a.m_XPosition = AnimationCurve.Linear(0, 0, 0.3f, side);
            a.m_XPosition.AddKey(new Keyframe(1f, side));

            a.m_YPosition = AnimationCurve.EaseInOut(0, 0, 0.3f, 1);
            a.m_YPosition.AddKey(new Keyframe(1f, 1));

            a.m_Rotation = AnimationCurve.Linear(0, 0, 0.3f, rot);
            a.m_Rotation.AddKey(new Keyframe(1f, rot));

            a.m_XScale = AnimationCurve.EaseInOut(0, 0, 0.3f, 1);
            a.m_XScale.AddKey(new Keyframe(1f, 1));

            a.m_YScale = AnimationCurve.EaseInOut(0, 0, 0.3f, 1);
            a.m_YScale.AddKey(new Keyframe(1f, 1));

            return a;
        }

        /// <summary>
        /// Positions run in absolute terms from source to target over 0.5 seconds, so this preset
        /// pairs with m_AbsolutePositinging. After 0.5 the position, rotation and scale curves hold
        /// their last values while alpha fades out by 1.
        /// </summary>
        public static ScoreAnimaiton Collect(Vector3 source, Vector3 target)
        {
            ScoreAnimaiton a = new ScoreAnimaiton();

            a.m_Alpha = AnimationCurve.Linear(0, 1, 0.3f, 1);
            a.m_Alpha.AddKey(new Keyframe(1f, 0f));

            a.m_XPosition = AnimationCurve.EaseInOut(0, source.x, 0.5f, target.x);
            a.m_YPosition = AnimationCurve.EaseInOut(0, source.y, 0.5f, target.y);
        
            a.m_Rotation = AnimationCurve.Linear(0, 0, 0.5f, UnityEngine.Random.Range(-30,30));
            a.m_XScale = AnimationCurve.EaseInOut(0, 0, 0.5f, 1);
            a.m_YScale = AnimationCurve.EaseInOut(0, 0, 0.5f, 1);

            return a;
        }
    }

    private Vector3 _startPosition;
    private Quaternion _startRotation;

    public ScoreAnimaiton m_Animation;
    public Text m_ScoreText;
    /// <summary>
    /// Seconds elapsed in the animation; Update advances it after sampling.
    /// </summary>
    public float m_Time;
    public float m_EndTime = 1f;
    /// <summary>
    /// Set once the end time is passed; after that, Update returns at once.
    /// </summary>
    public bool m_IsComplete;
    public bool m_AbsolutePositinging;

	// Use this for initialization
	void Start ()
    {
        // Adding a Text component keeps the alpha update from reading a null label.
        // An explicit null check: a missing component can be a fake null that ?? would take.
        m_ScoreText = GetComponent<Text>();
        if (m_ScoreText == null) m_ScoreText = gameObject.AddComponent<Text>();

        // Captured once, so relative offsets and the kept x/y rotation refer to where the object
        // began.
        _startPosition = transform.position;
        _startRotation = transform.rotation;

        // An animation that is already assigned is kept; only a null one falls back to ExplodeUp.
        if (m_Animation == null)
        {
            m_Animation = ScoreAnimaiton.ExplodeUp();
        }
	}
	
	// Update is called once per frame
	void Update ()
    {
        if (m_IsComplete)
        {
            return;
        }

        // Absolute mode uses the curve values as world x and y, while relative mode adds them to
        // the start position. z stays at its start value in both modes.
        if(m_AbsolutePositinging)
        {
            transform.position = new Vector3(
                m_Animation.m_XPosition.Evaluate(m_Time),
                m_Animation.m_YPosition.Evaluate(m_Time),
                _startPosition.z);
        } 
        else
        {
            transform.position = new Vector3(
                m_Animation.m_XPosition.Evaluate(m_Time) + _startPosition.x,
                m_Animation.m_YPosition.Evaluate(m_Time) + _startPosition.y,
                _startPosition.z
            );
        }

        // Only z rotation is animated; the x and y Euler angles stay as they were at Start.
        transform.rotation = Quaternion.Euler (
            new Vector3 (
                _startRotation.eulerAngles.x,
                _startRotation.eulerAngles.y,
                m_Animation.m_Rotation.Evaluate(m_Time)
            )
        );

        transform.localScale = new Vector3(
            m_Animation.m_XScale.Evaluate(m_Time),
            m_Animation.m_YScale.Evaluate(m_Time),
            transform.localScale.z
        );

        // Keeps the label's RGB and replaces only the alpha.
        m_ScoreText.color = new Color(m_ScoreText.color.r, m_ScoreText.color.g, m_ScoreText.color.b, m_Animation.m_Alpha.Evaluate(m_Time));

        // Checked before m_Time advances, so the frame that crosses the end is still drawn. With
        // m_EndTime 1 and 0.4-second frames, the curves are sampled at 0, 0.4, 0.8 and 1.2, and
        // the object is destroyed on the 1.2 frame.
        if (m_Time > m_EndTime)
        {
            m_IsComplete = true;
            Destroy(gameObject);
        }

        m_Time += Time.deltaTime;
	}
}
