/*
 * Replays a recorded tutorial. Actions are sorted by frame, and each fires when the manager's
 * frame count minus the frames spent paused reaches it. Pause notes the frame, and Resume adds the
 * paused span to offsetFrames: paused at 100 and resumed at 160, an action recorded for frame 120
 * fires at frame 180. The completed signal fires once, after the last action.
 */
using System;
using System.Collections.Generic;
using Bombe;
using UnityEngine;

public class TutorialPlaybackSystem : Disposable, IStepSystem, ISystem
{
	public Signal completed { get; private set; }
	public int offsetFrames {get; private set;}
	private SystemManager _manager;
	private int _nextFrame;
	private TutorialRecord _record;
	private int _index;
	private int _startPauseFrameNum;
	private bool _isRunning = true;
	
	public TutorialPlaybackSystem(TutorialRecord tutorialData){
		completed = new Signal();
		offsetFrames = 0;
		_record = tutorialData;
	}
	
	public void Initialize (SystemManager manager)
	{
		_record.SortFrames();

		_manager = manager;
		
		// Expects at least one action, since the index starts at 0.
		_nextFrame = _record.actions[_index].frame;
	}
	
	public void Step ()
	{
		if(!_isRunning || _index > _record.actions.Count-1) return;
		
		
		// An action fires on the first step at or past its shifted frame number, so actions sharing a
		// frame fire on consecutive steps.
		if(_manager.frameNum - offsetFrames >= _nextFrame){
			_record.actions[_index].Execute(_manager);
			_index++;
			if( _index < _record.actions.Count){
				_nextFrame = _record.actions[_index].frame;
			}else if(_index >= _record.actions.Count){
				_isRunning = false;
				completed.Emit();
			}
		}
	} 

	public List<ItemRecord> GetItemRecordsToSpawn(){
		
		List<ItemRecord> found = new List<ItemRecord>();
		for(int i = 0 ; i < _record.actions.Count; i++){
			PlaybackAction action = _record.actions[i];
			ItemRecord rec = null;
			if(action is SpawnWaveAction){
				rec = (action as SpawnWaveAction).item;
			}else if(action is SpawnAction){
				rec = (action as SpawnAction).item;
			}
			// A record used by several actions is listed once, compared by reference.
			if(rec != null && found.IndexOf(rec) < 0){
				Debug.Log("Adding in item.");
				found.Add(rec);
			}
		}
		
		return found;
	}
	
     
	public void Pause(){
		
		if(_isRunning){
			_isRunning = false;
			_startPauseFrameNum = _manager.frameNum;
		}
	}

	public void Resume(){
		// Does nothing before Initialize or when not paused, so the offset grows only by real
		// pauses.
		if(!_isRunning && _manager != null){
			
				_isRunning = true;

				offsetFrames+= (_manager.frameNum - _startPauseFrameNum);
				
			


		}
	}

	public void Dispose ()
	{
		_manager = null;
	}
	
}
