using UnityEngine;
using UnityEngine.UI;

public class ResultsHighscore : MonoBehaviour
{
	// Use this for initialization
	void Start()
	{
		// Get score text component
		Text score = GetComponentInChildren<Text>();
		if (score != null)
		{
			Session session = GlobalSystems.Get<SessionSystem>(true).lastSession;
			if (session != null)
			{
				// Shows the saved high score for the last session's level; with no session the
				// text is left as is.
				string highScore = GlobalSystems.Get<SessionSystem>(true).saved.GetHighScore(session.levelName) + string.Empty;
				score.text = highScore;
			}
			Debug.Log("Set highscore");
		}
	}
}
