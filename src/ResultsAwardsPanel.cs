/*
 * Fits an awards panel's width to the number of awards. Zero awards hides the panel. Counts 1 to 4
 * set fixed widths and keep the height, and counts above 4 leave it unchanged. For 2 and 4 awards
 * the object named "Awards" is also moved to x = 100.
 */
using UnityEngine;

public class ResultsAwardsPanel : MonoBehaviour 
{
    public float size = 1673;

	// Use this for initialization
	void Start () 
    {
	
	}
	
	// Update is called once per frame
	void Update () 
    {
	
	}

    public void SetSize(int numAwards)
    {
        // Deactivating the panel means its Start and Update no longer run until it is activated
        // again.
        if (numAwards == 0)
        {
            gameObject.SetActive(false);
        }
        else if (numAwards == 1)
        {
            // The Vector3 converts to the Vector2 sizeDelta and its z is dropped; the height is
            // read back so only the width changes.
            transform.GetComponent<RectTransform>().sizeDelta = new Vector3(553, transform.GetComponent<RectTransform>().sizeDelta.y);
        }
        else if (numAwards == 2)
        {
            transform.GetComponent<RectTransform>().sizeDelta = new Vector3(766, transform.GetComponent<RectTransform>().sizeDelta.y);
            // Looks up "Awards" by name across the scene, so exactly one active object with that
            // name must exist; its y position is kept.
            GameObject.Find("Awards").GetComponent<RectTransform>().anchoredPosition = new Vector2(100, GameObject.Find("Awards").GetComponent<RectTransform>().anchoredPosition.y);
        }
        else if (numAwards == 3)
        {
            transform.GetComponent<RectTransform>().sizeDelta = new Vector3(1077, transform.GetComponent<RectTransform>().sizeDelta.y);
        }
        else if (numAwards == 4)
        {
            transform.GetComponent<RectTransform>().sizeDelta = new Vector3(1375, transform.GetComponent<RectTransform>().sizeDelta.y);
            GameObject.Find("Awards").GetComponent<RectTransform>().anchoredPosition = new Vector2(100, GameObject.Find("Awards").GetComponent<RectTransform>().anchoredPosition.y);
        }

    }
}
