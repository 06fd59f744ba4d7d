/*
 * ScriptableObject asset holding the list of achievement records.
 */
using System.Collections.Generic;
using UnityEngine;

public class AchievementManifest : ScriptableObject {
	public List<AchievementData> achievements;
}
