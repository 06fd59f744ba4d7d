using UnityEngine;

public class FillWaveScript : MonoBehaviour
{
    Vector2 localPos;
	// Use this for initialization
	void Start ()
    {
        localPos = transform.GetComponent<RectTransform>().anchoredPosition;
	}
	
	// Update is called once per frame
	void Update ()
    {
        // Scrolls right at 220 units per second and jumps back to 70 on reaching 220, so the wave
        // loops.
        localPos = new Vector3(localPos.x + Time.deltaTime * 220.0f, localPos.y);
        if (localPos.x >= 220.0f)
            localPos = new Vector3(70.0f, localPos.y);

        transform.GetComponent<RectTransform>().anchoredPosition = localPos;
	}
}
