/*
 * Score display that, on start, spawns a CameoPopup under the same parent, 70 units below its
 * anchor, hands it the reaction manifest and shows zero.
 */
using System;
using Object = UnityEngine.Object;
using Bombe;
using UnityEngine;
using UnityEngine.UI;

public class ScoreUI : Disposer
{

	public TurtleReactionManifest m_reactionManifest;
	public int score { get; protected set; }
	public LevelSystems systems;

	protected Text _text;
	protected ProcessScoreSystem _scoreSystem;

	protected virtual void Start()
	{

		// -- Create container
		_text = GetComponentInChildren<Text>();

		GameObject go = Object.Instantiate(Resources.Load("CameoPopup") as GameObject);
		go.transform.SetParent(transform.parent);

		go.GetComponent<RectTransform>().localScale = Vector2.one;
		go.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, -70f);

		go.GetComponent<CameoPopup>().SetManifest(m_reactionManifest);

		SetScore(0);
	}

	/// <summary>
	/// Needs Start to have run first, since _text is set there.
	/// </summary>
	public void SetScore(int value)
	{
		score = value;
		_text.text = value.ToString();
	}

}
