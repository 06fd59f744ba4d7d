/*
 * Replays recorded input into ProcessInputSystem, one record per step at most, from a byte array
 * or a file. SetPlayback parses the data into fixed-size records and rewinds to frame 0;
 * Initialize loads whichever source the constructor received and must run before Step, which needs
 * the input processor. Step compares a frame counter with the next record's frame number, and
 * SetFrameNum seeks by resetting both.
 */
using Bombe;
using System;
using UnityEngine;
using System.IO;
using Object = UnityEngine.Object;

public class PlaybackInputSystem : Disposable, IStepSystem, ISystem {
	protected ProcessInputSystem _inputProcessor;
	
	protected byte[] _bytes;
	
	protected RecordEntry[] _frames = new RecordEntry[0];
	
	protected int _frameNum;
	protected int _pointer;
	protected bool _loop;
	
	protected string _playbackPath;
	
	public bool enabled = true;

	public PlaybackInputSystem(string playbackPath = null) {
		if (playbackPath != null) {
			_playbackPath = playbackPath;
			Debug.Log("Creating playback input system. Path = " + _playbackPath);
		}
	}

	public PlaybackInputSystem(byte[] bytes)
	{
		_bytes = bytes;
		Debug.Log("Creating playback input system. Using loaded bytes.");
	}

	public void Initialize(SystemManager manager)
	{
		_inputProcessor = manager.Get<ProcessInputSystem>(true);
		
		// Loaded bytes take precedence over a path when both are set.
		if(_bytes != null) {
			SetPlayback(_bytes);
		}
		else if (_playbackPath != null){
			// SetPlayback disposes this file stream once it has been read.
			SetPlayback(File.OpenRead(_playbackPath));
		}
	}

	public PlaybackInputSystem SetPlayback(byte[] bytes)
	{
		return SetPlayback(new MemoryStream(bytes));
	}

	/// <summary>
	/// Takes ownership of the stream: it is closed and disposed before returning, so the caller
	/// must not reuse it.
	/// </summary>
	public PlaybackInputSystem SetPlayback(Stream stream)
	{
		int fieldsPerEntry = 4;
		int typeSize = 4;
		
		var reader = new BinaryReader(stream);
		
		// Each record is 16 bytes (int frame, float x, float y, int state); integer division drops
		// any trailing partial record, so a 50-byte stream yields 3 records and its last 2 bytes
		// are never read.
		_frames = new RecordEntry[Mathf.FloorToInt(reader.BaseStream.Length / (fieldsPerEntry * typeSize))];
		for (int i = 0; i < _frames.Length; i++)
		{
			int frameNum = reader.ReadInt32();
			float x = reader.ReadSingle();
			float y = reader.ReadSingle();
			int state = reader.ReadInt32();
			_frames[i] = new RecordEntry(frameNum, x, y, state);
		}
		
		// Rewinds to the start, so the first record plays once the counter reaches its frame
		// number.
		SetFrameNum(0);

		reader.Close();
		
		stream.Dispose();
		
		return this;
	}
	
	public void Step()  {
		if(enabled && _frames.Length > 0 && _pointer < _frames.Length) {
			var frame = _frames[_pointer];
			bool playedFrame = false;
			// Only one record is fed per step, so two records sharing frame 3 play on consecutive
			// steps.
			if(frame.frame <= _frameNum) {
				_inputProcessor.AddInput(frame.x, frame.y, frame.state);
				playedFrame = true;
			}
			
			_frameNum ++;
			// The pointer only advances when a record plays; the frame counter advances every
			// enabled step, so a record behind the counter plays on the next step.
			if(playedFrame) {
				_pointer ++;
				
				if(_pointer >= _frames.Length && _loop) {
					SetFrameNum(0);
				}
			}
		}
	}
	
	/// <summary>
	/// Drops the input processor reference only; the loaded records and the playback position stay
	/// as they are.
	/// </summary>
	public void Dispose() {
		_inputProcessor = null;
	}
	
	public PlaybackInputSystem SetFrameNum(int frameNum) {
		_frameNum = frameNum;
		int newPointer = 0;
		for (int i = 0; i < _frames.Length; i++)
		{
			// Picks the first record at or after the frame (past the end when none is); with frames
			// 0, 5, 9 and frameNum 6 the pointer lands on 2, so record 5 is not replayed.
			if(_frames[i].frame < _frameNum) {
				newPointer = i + 1;
			}
		}
		_pointer = newPointer;
		return this;
	}
	
	public int frameNum {
		get { return _frameNum; }
		set { SetFrameNum(value); }
	}

	protected struct RecordEntry
	{
		public int frame;
		public float x;
		public float y;
		public int state;
		public RecordEntry(int frame, float x, float y, int state)
		{
			this.frame = frame;
			this.x = x;
			this.y = y;
			this.state =state;
		}
	}
}
