using System;
using Object = UnityEngine.Object;
using Bombe;
using UnityEngine;
using UnityEngine.UI;

public class ScoreUIHacking : ScoreUI
{
	/// <summary>
	/// Replaces the base Start, so SetScore isn't called.
	/// </summary>
	protected override void Start()
	{
		_text = GetComponentInChildren<Text>();

		// -- Set initial score to 0 for this session
		_text.text = 0.ToString();

		// Instantiate the Cameo popup icon
		GameObject go = Object.Instantiate(Resources.Load("CameoPopup") as GameObject);
		go.transform.SetParent(transform.parent);

		go.GetComponent<RectTransform>().localScale = Vector2.one;
		go.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, -70f);

		go.GetComponent<CameoPopup>().SetManifest(m_reactionManifest);
	}

	// Update is called once per frame
	void Update ()
	{
		// display tutorial score
		_text.text = score.ToString();
	}

}
