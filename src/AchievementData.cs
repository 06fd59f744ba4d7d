/*
 * Serializable record of one achievement: id, name, page and slot, earned and unearned sound ids,
 * and sprite.
 */
using System;
using UnityEngine;

[Serializable]
public class AchievementData {
	public int id = 0;
	public string name;
	
	public int page;
	public int index;
	
	public string soundIDEarned;
	public string soundIDUnearned;
	
	public Sprite sprite;
	
	public AchievementData() {}
	public AchievementData(int i) {
		id = i;
	}
}
