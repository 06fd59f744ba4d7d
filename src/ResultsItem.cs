using UnityEngine;
using LANNEVAN.Sound;
using UnityEngine.UI;

public class ResultsItem : MonoBehaviour {

	private string _name;
	private AchievementManifest _manifest;
	private SndMan _sounds;
	private string _soundToPlay;
	private CanvasTutorialHandResultsScreen _hand;

	
	// Use this for initialization
	void Start () {	
	}
	
	// Update is called once per frame
	void Update () {
	}

	/// <summary>
	/// Wires the button to speak the named achievement; the sound is looked up and loaded on the
	/// first tap only.
	/// </summary>
	public void AddListener(CanvasTutorialHandResultsScreen hand, string achievementName, AchievementManifest manifest, SndMan sounds)
	{
		_sounds = sounds;
		_manifest = manifest;
		_name = achievementName;
		_hand = hand;

		var button = transform.GetComponent<Button>();
		button.onClick.AddListener(() => {
			if(_soundToPlay == null)
			{

				foreach (AchievementData data in _manifest.achievements)
				{
					if(data.name == _name)
					{
						_soundToPlay = data.soundIDEarned;
						// An achievement with an empty sound ID loads nothing and leaves the
						// tutorial hand as is.
						if(_soundToPlay != string.Empty)
						{
							var images = _hand.transform.GetComponentsInChildren<Image>();

							foreach (Image i in images)
							{
								// Makes the hand's images fully transparent before hiding it.
								i.color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
							}

							_hand.gameObject.SetActive(false);

							_sounds.LoadLocalized("StashScreen/" + _soundToPlay, _soundToPlay).SetPriority(20);

						}
						break;
					}
				}
			}
			_sounds.Play(_soundToPlay);  
		});
	}
}
