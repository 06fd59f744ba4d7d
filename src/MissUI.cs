/*
 * Shows a row of miss markers and plays a sound when the miss count rises. Start collects children
 * named X0, X1 and so on until the first gap, resetting each to its empty look. SetMisses then
 * fills the first numMissed markers.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using System.Linq;
using Object = UnityEngine.Object;

public class MissUI : MonoBehaviour
{
	protected GameObject[] _crosses;

	// -- miss sound
	public AudioClip missSound;
	protected AudioSource _source;
	protected int _misses;

	// Use this for initialization
	void Start()
	{
		_source = gameObject.AddComponent<AudioSource>();

		// find the children
		List<GameObject> crosses = new List<GameObject>();
		GameObject go = null;
		int index = 0;
		do
		{
			go = null;
			// The search stops at the first missing index, so children X0, X1 and X3 yield only
			// two markers.
			Transform item = transform.FindChild("X" + index);
			if (item != null)
			{
				go = item.gameObject;
				SetFilled(go, false);
				crosses.Add(item.gameObject);

				index++;
			}
		}
		while (go != null);

		_crosses = crosses.ToArray();
	}

	public void SetMisses(int numMissed)
	{
		// -- Check above the misses
		if (numMissed > _misses)
		{
			// Sound plays only on an increase, so repeating the same count stays silent.
			_source.clip = missSound;
			_source.Play();
		}
		_misses = numMissed;

		for (int i = 0; i < numMissed; i++)
		{
			GameObject item = _crosses[i];
			SetFilled(item, true);
		}
	}

	protected void SetFilled(GameObject item, bool isFilled)
	{
		Transform filled = item.transform.FindChild("Filled");
		Transform empty = item.transform.FindChild("Empty");

		filled.gameObject.SetActive(isFilled);
		empty.gameObject.SetActive(!isFilled);
	}
}
