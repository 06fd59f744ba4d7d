using UnityEngine;
using LANNEVAN.Sound;

public class StashItem : MonoBehaviour {

	private int _page;
	private int _index;
	private AchievementManifest _manifest;
	private SndMan _sounds;
	private string _soundToPlay;
	private bool _isEarned;
	
	// Use this for initialization
	void Start () {	
	}
	
	// Update is called once per frame
	void Update () {
	}

	/// <summary>
	/// Wires the button to speak the achievement at the given page and index, using the earned or
	/// unearned line; the earned flag is fixed at wiring time.
	/// </summary>
	public void AddListener(int page, int index, AchievementManifest manifest, SndMan sounds, bool earned)
	{
		_sounds = sounds;
		_manifest = manifest;
		_page = page;
		_index = index;
		_isEarned = earned;

		var button = transform.GetComponent<UnityEngine.UI.Button>();
		button.onClick.AddListener(() => {
			// The lookup runs until a sound is found; if no achievement matches, it runs again on
			// each tap.
			if(_soundToPlay == null)
			{

				foreach (AchievementData data in _manifest.achievements)
				{
					if(data.page == _page && data.index == _index)
					{
						if(!_isEarned)
						{
							_soundToPlay = data.soundIDUnearned;
						}
						else
						{
							_soundToPlay = data.soundIDEarned;
						}
						if(_soundToPlay != string.Empty)
						{
							_sounds.LoadLocalized("StashScreen/" + _soundToPlay, _soundToPlay).SetPriority(100);
						}
						break;
					}
				}
			}
			_sounds.Play(_soundToPlay);  
		});
	}
}
