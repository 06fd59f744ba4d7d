/*
 * Shows a hand graphic on a UI canvas that follows the current input point and swaps to a pressed
 * image while input is pressed. The hand is created from a Resources prefab on the first enabled
 * Step, under the object named by SetParent or else Canvas, at the scale from SetScale; both
 * settings are read only at that moment. Disabling hides the hand, and Dispose destroys it.
 */
using UnityEngine;
using Bombe;

public class CanvasTutorialHandSystem : Disposable, IStepSystem, ISystem {
    public bool enabled = true;

    public bool m_drawHand = true;

    private Vector3 _handOffset = new Vector3(-0.035f, -0.075f, 0);

    private float _scale = 1.0f;

    private ProcessInputSystem _input;
    private GameObject _tutorialHand;
    private GameObject _tutorialHandUp;
    private GameObject _tutorialHandDown;
    private string     _parent;

    public void Initialize(SystemManager manager) {
        _input = manager.Get<ProcessInputSystem>(true);
    }

    public void Step() {
        if (!enabled) {
            if (_tutorialHand != null) _tutorialHand.SetActive(false);
            return;
        }

        // Both images start hidden, so the hand shows nothing until the first input change.
        if (_tutorialHand == null) {
            _tutorialHand = GameObject.Instantiate(Resources.Load<GameObject>("CanvasTutorialHandResource"));
            _tutorialHand.transform.SetParent(GameObject.Find(_parent == null ? "Canvas" : _parent).transform );
            _tutorialHand.GetComponent<RectTransform>().localScale = new Vector3(_scale, _scale, 1);
            _tutorialHand.GetComponent<RectTransform>().localPosition = Vector3.zero;

            _tutorialHandUp = _tutorialHand.transform.FindChild("TutorialHand").gameObject;
            _tutorialHandUp.SetActive(false);

            _tutorialHandDown = _tutorialHand.transform.FindChild("TutorialHandPress").gameObject;
            _tutorialHandDown.SetActive(false);
        } else {
            _tutorialHand.SetActive(true);
        }

        // Images change only when the input changes; any state other than Press shows the open
        // hand.
        if (_input.changed) {
            if (_input.current.state == ProcessInputState.Press) {
                _tutorialHandDown.SetActive(true);
                _tutorialHandUp.SetActive(false);
            } else {
                _tutorialHandDown.SetActive(false);
                _tutorialHandUp.SetActive(true);
            }
        }

        if (!m_drawHand && _tutorialHand.activeInHierarchy) {
            _tutorialHand.SetActive(false);
        }

        if (m_drawHand && !_tutorialHand.activeInHierarchy) {
            _tutorialHand.SetActive(true);
        }

        if (m_drawHand && _tutorialHand.activeInHierarchy) {
            // Viewport coordinates run 0 to 1 and the canvas local origin is its centre: on a 1000
            // by 600 canvas, input at viewport (0.5, 0.5) plus the offset lands at (-35, -45).
            var inputPos = Camera.main.WorldToViewportPoint(new Vector3(_input.current.x, _input.current.y, 0.0f)) + _handOffset;

            var mainCanvasWidth = _tutorialHand.transform.parent.GetComponent<RectTransform>().sizeDelta.x;
            var mainCanvasHeight = _tutorialHand.transform.parent.GetComponent<RectTransform>().sizeDelta.y;

            _tutorialHand.GetComponent<RectTransform>().localPosition = new Vector3(-mainCanvasWidth/2+inputPos.x*mainCanvasWidth, -mainCanvasHeight/2+inputPos.y*mainCanvasHeight);
        }
    }

    public void SetParent(string parent) {
        _parent = parent;
    }

    public void SetScale(float scale) {
        _scale = scale;
    }

    public void Dispose() {
        _input = null;
        GameObject.Destroy(_tutorialHand);
        _tutorialHand = null;
        _tutorialHandDown = null;
        _tutorialHandUp = null;
    }
}
