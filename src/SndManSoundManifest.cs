/*
 * Asset listing sounds, each with a channel name, id, priority and clip; the channel defaults to
 * "vo".
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class SndManSoundManifest : ScriptableObject {
	public List<SndManSoundRecord> sounds = new List<SndManSoundRecord>();
}

[System.Serializable]
public class SndManSoundRecord {
	public string soundChannel = "vo";
	public string id = string.Empty;
	public int priority;
	public AudioClip audio;
}
