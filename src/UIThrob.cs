/*
 * Pulses a UI element's scale a set number of times and then eases it back to its starting scale.
 * Play hands the pulse sequence to a ScriptRunner, and Cancel stops it and animates back. Update
 * drives both using unscaled time, so the pulse also plays when the game's time scale is zero.
 */
using Bombe;
using UnityEngine;
using UnityEngine.UI;
public class UIThrob:MonoBehaviour
{
    /// <summary>
    /// Each half-pulse lasts this long, so the defaults of 0.3 s and count 2 take 2 × 0.6 + 0.3 =
    /// 1.5 s in total.
    /// </summary>
    public float time = 0.3f;
    public float minScale = 0.5f;
    public float maxScale = 1.0f;
    public int count = 2;
    public UnityEngine.RectTransform uiObject;


    protected float _startScale;

    protected ScriptRunner _script = new ScriptRunner();
    protected AnimatedFloat _scale = new AnimatedFloat(0);

    void Awake()
    {
        if(uiObject == null)
        {
            // If no target is assigned, the component's own RectTransform is used.
            uiObject = GetComponent<RectTransform>();
        }
        // Only the x scale is read, and it is later applied to all three axes.
        _startScale = uiObject.localScale.x;
        _scale._ = _startScale;

    }

    public void Play()
    {
        _script.Run(new Sequence(
            new Repeat(new Sequence(
                new AnimateTo(_scale, maxScale, time * 1, Ease.SineIn),
                new AnimateTo(_scale, minScale, time * 1, Ease.SineOut)
                )
            ,count*1),
            new AnimateTo(_scale, _startScale, time * 1, Ease.SineOut)
            ));
    }

    public void Cancel()
    {
        _script.Stop();
        // The scale eases back over 0.4 s without the runner, so Update must keep writing it while
        // this animation is active.
        _scale.AnimateTo(_startScale, 0.4f, Ease.SineOut);
    }
    void Update()
    {
        // This is sampled before the update, so the frame in which the settle animation finishes
        // is still written to the transform.
        bool settling = _scale.behavior != null;
        _scale.Update(Time.unscaledDeltaTime);
        // The scale is written to the transform while the script runs or Cancel settles it back.
        if (_script.running || settling)
        {
            _script.Update(Time.unscaledDeltaTime, gameObject);
            var t = _scale._;
            uiObject.localScale = new Vector3(t, t, t);
        }
    }
}
