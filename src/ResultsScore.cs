using UnityEngine;
using UnityEngine.UI;

public class ResultsScore : MonoBehaviour
{
	// Use this for initialization
	void Start()
	{
		// Get score text component
		Text score = GetComponentInChildren<Text>();
		if (score != null)
		{
			Session session = GlobalSystems.Get<SessionSystem>(true).lastSession;
			// Shows 0 when there is no last session.
			score.text = session != null ? session.score.ToString() : "0";
			Debug.Log("Set score");
		}
	}
}
