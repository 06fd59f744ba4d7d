/*
 * Slides a cameo image in and out while a voice clip plays. When SndMan reports a started sound
 * whose id matches a Cameo entry in the manifest, PlayCameo loads the matching sprite and animates
 * _xPos out to -255 and back; Update advances _xPos, and its change handler moves the anchored x.
 */
using UnityEngine;
using LANNEVAN.Sound;
using UnityEngine.UI;
using Bombe;

public class CameoPopup : Disposer {
    public SndMan m_sndMan;

    protected RectTransform _rectTransform;
    protected Script _script;
    protected TurtleReactionManifest _manifest;

    protected AnimatedFloat _xPos = new AnimatedFloat(0, null);

    void Start() {
        if (m_sndMan == null) {
            if (GameObject.Find("StartupLogic") != null) {
                m_sndMan = GameObject.Find("StartupLogic").GetComponent<SndMan>();
            } else if (Camera.main.GetComponent<SndMan>() != null) {
                m_sndMan = Camera.main.GetComponent<SndMan>();
            }
        }
        _rectTransform = GetComponent<RectTransform>();
        // SetManifest must run before Start; without a non-empty manifest by then, nothing is
        // connected and no cameo plays on its own.
        if (_manifest != null && _manifest.reactions.Count > 0) {
            Connect<string>(m_sndMan.playbackStarted, OnSndManSoundTriggered);
            Connect<float, float>(_xPos.changed, (pVal, qVal) => {
                _rectTransform.anchoredPosition = new Vector2(_xPos._, _rectTransform.anchoredPosition.y);
            });
        }
    }

    public void SetManifest(TurtleReactionManifest manifest) {
        _manifest = manifest;
    }

    protected void OnSndManSoundTriggered(string id) {
        foreach (TurtleReactionData turtle in _manifest.reactions) {
            if (id == turtle.voFile && turtle.reactionType == TurtleReactionType.Cameo) {
                PlayCameo(m_sndMan.GetSound(id).duration, turtle.cameoTurtle, turtle.reaction);
            }
        }
    }

    public void PlayCameo(float duration, CameoTurtle turtle, TurtleReaction reaction) {
        // Each call adds its own Script, which removes itself when its sequence ends.
        _script = gameObject.AddComponent<Script>().DestroyOnComplete(true);
        transform.GetComponent<Image>().overrideSprite = Resources.Load<Sprite>("cameo" + turtle.ToString() + reaction.ToString());
        // Slide-in plus hold equals the clip length, then the slide-out follows: a 2 s clip gives
        // 0.25 s in, 1.75 s held and 0.25 s out.
        _script.Run(
            new Sequence(
                new CallFunction(() => { this.GetComponent<Image>().color = new Color(1,1,1,1); }),
                new AnimateTo(_xPos, -255, 0.25f, Ease.QuadIn),
                new Delay(duration-0.25f),
                new AnimateTo(_xPos, 0, 0.25f, Ease.QuadIn),
                new CallFunction(() => { this.GetComponent<Image>().color = new Color(1,1,1,0); })
                )
        );
    }

    void Update() {
        _xPos.Update(Time.deltaTime);
    }
}
