/*
 * Shows the running score and, when a combo ends, spawns a floating text showing how many points
 * that combo earned. Step remembers the hit position of the latest triggered swipe and keeps the
 * score UI in sync while points arrive. On combo end it calls DisplaySwipeScore, which places a
 * coloured text object over that position on the overlay canvas. Those texts are kept in _scores
 * until OnEndOfLoop destroys the ones whose animation has finished. Initialize must run before
 * Step, since Step reads the systems it fetches.
 */
using UnityEngine;
using System.Collections.Generic;

public class DisplayScoreSystem : Bombe.Disposable, IEndLoopSystem, IStepSystem, ISystem
{
	private const int MAX_FONT_SIZE = 128;
	private const int MIN_FONT_SIZE = 64;
	protected ScoreUI _scoreUI;
	private ProcessComboSystem _comboSystem;
	private ProcessSwipesSystem _swipeSystem;
	private ProcessScoreSystem _scoreSystem;
	private ProcessInputSystem _input;
	private GameObject _canvas;
	private List<SliceScore> _scores;
	private GameObject _prefab;


	/// <summary>
	/// Nonzero while points have arrived since the last popup; it gates both the UI refresh and the
	/// popup.
	/// </summary>
	protected int _scoreToAdd;
	/// <summary>
	/// Score at the last popup. The popup shows the current score minus this, so a combo that takes
	/// the score from 150 to 230 shows +80.
	/// </summary>
	protected int _prevScore;

	protected Vector3 _lastPosition;
	public void Initialize(SystemManager manager)
	{
		_swipeSystem = manager.Get<ProcessSwipesSystem>(true);
		_comboSystem = manager.Get<ProcessComboSystem>(true);
		_scoreSystem = manager.Get<ProcessScoreSystem>(true);
		_input = manager.Get<ProcessInputSystem>(true);
		_canvas = GameObject.Find("CanvasOverlay");
		_scores = new List<SliceScore>();
		_prefab = Resources.Load<GameObject>("ScoreTextPrefab");
	}

	/// <summary>
	/// Pushes the current score at once, so a UI attached mid-game starts in sync.
	/// </summary>
	public void SetScoreUI(ScoreUI scoreUI)
	{
		_scoreUI = scoreUI;
		if(_scoreSystem != null) {
			_scoreUI.SetScore(_scoreSystem.score);
		}
	}
	
	public void Step()
	{
		if(_swipeSystem.swipesTriggered.Count > 0)
		{
			Swipeable swipe = _swipeSystem.swipesTriggered[_swipeSystem.swipesTriggered.Count - 1];
			if(swipe.hit.HasValue)
			{
				_lastPosition = swipe.hit.Value.position;
			}
			
		}
		_scoreToAdd += _scoreSystem.pointsTriggered;
		if(_scoreToAdd != 0 &&  _scoreUI != null)
		{
			_scoreUI.SetScore(_scoreSystem.score);
		}

		if(_scoreToAdd != 0 && _comboSystem.endCombo)
		{
			// The amount shown comes from the score difference, not from _scoreToAdd.
			DisplaySwipeScore(_scoreSystem.score - _prevScore);
			_scoreToAdd = 0;
			_prevScore = _scoreSystem.score;
		}

	}

	private void DisplaySwipeScore(int score)
	{
		GameObject go = GameObject.Instantiate(_prefab);
		go.name = "Score_" + score;
		go.transform.SetParent(_canvas.transform);
		RectTransform canvasRect = _canvas.GetComponent<RectTransform>();
		
		// The hit point's x and y are projected with z forced to 0.
		Vector2 viewportPos = Camera.main.WorldToViewportPoint(new Vector3(_lastPosition.x, _lastPosition.y, 0));

		// Scales the 0–1 viewport fraction by the canvas size and scale. For example, viewport x
		// 0.5 on a canvas 1920 wide at scale 0.5 gives 480.
		go.GetComponent<RectTransform>().position = new Vector2(viewportPos.x * canvasRect.sizeDelta.x * canvasRect.transform.localScale.x, viewportPos.y * canvasRect.sizeDelta.y * canvasRect.transform.localScale.y);
		
		UnityEngine.UI.Text t = go.GetComponent<UnityEngine.UI.Text>();
		t.horizontalOverflow = HorizontalWrapMode.Overflow;
		t.verticalOverflow = VerticalWrapMode.Overflow;
		t.font = Resources.Load("Molot") as Font;
		t.fontSize = 16;
		t.text = (score > 0 ) ? ("+" + score) : score.ToString();
		t.color = (score > 0 ) ? Color.green : Color.red;

		// Grows by 32 per point from a base of 32 and is capped at MAX_FONT_SIZE. A score of 1
		// gives 64 and 2 gives 96, while 3 or more (or -3 and lower) gives 128. A zero popup shows
		// "0" in red at size 32.
		int s = 32 * Mathf.Abs(score) + 32;
		t.fontSize = (s <= MAX_FONT_SIZE) ? s : MAX_FONT_SIZE;

		SliceScore sScore = go.AddComponent<SliceScore>();
		sScore.m_Animation = SliceScore.ScoreAnimaiton.Splatter();
		_scores.Add(sScore);

	}

	public void OnEndOfLoop()
	{
		// Walks backwards so RemoveAt does not shift entries not yet visited.
		for(int i = _scores.Count; i --> 0;) {
			SliceScore score = _scores[i];
			// A SliceScore whose object Unity has destroyed compares equal to null, so those
			// entries are dropped too.
			if(score == null || score.m_IsComplete) {
				_scores.RemoveAt(i);
				if(score != null && score.gameObject != null) {
					GameObject.Destroy(score.gameObject);
				}
			}
		}
	}

	public void Dispose()
	{
		_prefab = null;
		_swipeSystem = null;
		_scoreSystem = null;
		_input = null;
		_canvas = null;
		_scores = null;
	}
}
