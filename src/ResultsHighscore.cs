/*
 * Fills a child Text with the saved high score for the last played level, leaving the text
 * unchanged when there is no session.
 */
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
				score.text = GlobalSystems.Get<SessionSystem>(true).saved.GetHighScore(session.levelName) + string.Empty;
			}
			Debug.Log("Set highscore");
		}
	}
}
