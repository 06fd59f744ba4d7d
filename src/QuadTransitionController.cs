/*
 * Copies the public cutoff into the RawImage material's _Cutoff property every frame, in edit mode
 * too.
 */
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
public class QuadTransitionController : MonoBehaviour {
   public float cutoff;

    protected RawImage _img = null;
    
    void Awake() {
        _img = GetComponent<RawImage>();
    }

	void Update () {
        ApplyCutoff();
    }

    public void ApplyCutoff() {
        if (_img != null) {
            _img.material.SetFloat("_Cutoff", cutoff);
        }
    }
}
