using System;
using Object = UnityEngine.Object;
using Bombe;
using UnityEngine;
using UnityEngine.UI;

public class ScoreUIPizzaLauncher : Disposer
{
	private Text _text;

	public TurtleReactionManifest m_reactionManifest;
	public int score = 0;
	public GameObject[] m_strikes;
	private int _strikeIndex = 0;

	void Start()
	{
		_text = GetComponentInChildren<Text>();

		// -- Set initial score to 0 for this session
		_text.text = 0.ToString();

		// -- In the dojo, show the strike slots
		if (GlobalSystems.Get<DojoSystem>(true).isDojo._)
		{
			foreach (GameObject strike in m_strikes)
			{
				strike.transform.parent.gameObject.SetActive(true);
			}
		}

		// Instantiate the Cameo popup icon
		GameObject go = Object.Instantiate(Resources.Load("CameoPopup") as GameObject);
		go.transform.SetParent(transform.parent);

		go.GetComponent<RectTransform>().localScale = Vector2.one;
		go.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, -70f);
		go.GetComponent<CameoPopup>().SetManifest(m_reactionManifest);
	}

	public void AddStrike()
	{
		// Extra strikes past the number of slots are ignored.
		if (_strikeIndex >= m_strikes.Length)
		{ 
			return;
		}

		GetComponent<AudioSource>().Play();
		m_strikes[_strikeIndex].GetComponent<Image>().enabled = true;

		_strikeIndex++;
	}

	// Update is called once per frame
	void Update()
	{
		// display tutorial score
		_text.text = score.ToString();
	}
}
