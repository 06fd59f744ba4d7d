using UnityEngine;
using UnityEngine.UI;

public class WaveCapScript : MonoBehaviour {
    Vector2 localPos;
    public Image fillImg;


	// Use this for initialization
	void Start () {
        localPos = transform.GetComponent<RectTransform>().anchoredPosition;
	}
	
	// Update is called once per frame
	void Update () {
        // Moves the cap along with the fill bar. A fill of 0 gives x -247.3, 0.5 gives -27.3 and 1
        // gives 192.7.
        localPos = new Vector3(-27.3f + 440*(fillImg.fillAmount - 0.5f), -1.5f);
        transform.GetComponent<RectTransform>().anchoredPosition = localPos;
	}
}
