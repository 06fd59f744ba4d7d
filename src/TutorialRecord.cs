/*
 * Asset holding a tutorial's playback actions, their data file and a spawn seed. It has helpers to
 * clear and remove actions and to order them by frame.
 */
using System;
using System.Collections.Generic;
using System.CodeDom.Compiler;
using UnityEngine;
using UnityEngine.UI; 

public class TutorialRecord : ScriptableObject
{
	
	public enum TutorialAction
	{
		SpawnItem, 
		InstantiatePrefab,
		PauseTimeline,
		AnimatePrefab,
		PlaySound,
		SpawnWave
	}
	
	[SerializeField]
	public TextAsset 					playbackDataFile;
	
	[SerializeField]
	public int							spawnRandomSeed	= 32351651;
	
	public List<PlaybackAction>					actions 							= new List<PlaybackAction>();
	
	
	public void ClearFrames()
	{
		actions.Clear();
	}
	
	public void RemoveAt(int i) 
	{
		actions.RemoveAt(i);
	}
	
	public void SortFrames()
    {
        if (actions.Count < 2)
        {
            return;
        }

        // Sorts by ascending frame; a null on either side counts as equal. List.Sort is not
        // stable, so actions that share a frame may change order.
        actions.Sort(delegate (PlaybackAction x, PlaybackAction y)
        {
            if (x == null || y == null) return 0;
            if (x.frame > y.frame)
            {
                return 1;
            }
            else if (y.frame > x.frame)
            {
                return -1;
            }
            else
            {
                return 0;
            }
        });
    }
}
