/*
 * Keeps one object alive across scene loads and reapplies rotation limits on start, pause and
 * focus changes: portrait is always blocked, and both landscape sides follow
 * AndroidRotationLockUtil.AllowAutorotation.
 */
using UnityEngine;

public class AndroidRotationLock : MonoBehaviour {
    private void Awake () {
        DontDestroyOnLoad(gameObject);
        InitLandscapeSupport();

    }

    private void OnApplicationPause (bool pause) {
        InitLandscapeSupport();
    }

    private void OnApplicationFocus (bool gotFocus) {
        InitLandscapeSupport();
    }

    private void InitLandscapeSupport () {
        bool landscape = AndroidRotationLockUtil.AllowAutorotation();
        Screen.autorotateToPortrait = false;
        Screen.autorotateToPortraitUpsideDown = false;
        Screen.autorotateToLandscapeLeft = landscape;
        Screen.autorotateToLandscapeRight = landscape;
    }
}
