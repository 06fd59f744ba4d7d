/*
 * Records pointer input into an in-memory binary stream and writes it to disk on demand.
 * Initialize opens a recording at writePath, or at temp.bytes under persistentDataPath if none is
 * set. Each step with changed input appends one record, and WriteFile saves the buffer and closes
 * the writer. Dispose calls WriteFile, so a recording is saved when the system is torn down.
 */
using System.Linq;
using System.IO;
using Bombe;
using UnityEngine;

public class RecordInputSystem : Disposable, IStepSystem, ISystem
{
	private int _frameNum;
	public bool enabled = true;
	/// <summary>
	/// Keeps frame numbers advancing while recording is off, so later records keep their true frame
	/// distance from earlier ones.
	/// </summary>
	public bool shouldIncreaseFramesWhileDisabled;
	private ProcessInputSystem _inputProcessor;
	private BinaryWriter _records;
	public string writePath;
	
	public void Initialize (SystemManager manager)
	{
		_inputProcessor = manager.Get<ProcessInputSystem>(true);
		if (_records == null)
		{
			string path;
			if (string.IsNullOrEmpty(writePath))
			{
				path = Path.Combine(Application.persistentDataPath, "temp.bytes");
				BeginNewRecording(path);
			}
			else
			{
				path = writePath;
				BeginNewRecording(path);
			}
		}
	}
	
	/// <summary>
	/// Stores the path, closes any open writer and opens a new one in memory (WriteFile saves it).
	/// </summary>
	public void BeginNewRecording(string path, bool resetFrameNum = true) 
	{
		// The path is stored now, but the file is written only later; closing the old writer
		// throws away anything it held that was not saved.
		writePath = path;
		if (_records != null) 
		{
			_records.Close();
		}
		_records = new BinaryWriter(new MemoryStream());
		if (resetFrameNum)
		{
			_frameNum = 0;
		}
	}

	public void Step() 
	{
		
		if (enabled)
		{
			if (_records != null && _inputProcessor.changed)
			{
				// Each record is written as frame number, x, y, then state, and a reader must use
				// the same order and types.
				_records.Write(_frameNum);
				
				_records.Write(_inputProcessor.current.x);
				_records.Write(_inputProcessor.current.y);
				_records.Write(_inputProcessor.current.state);
			}
		}
		
		// The counter advances on every enabled step, and while disabled only if
		// shouldIncreaseFramesWhileDisabled is set.
		if (enabled || (!enabled && shouldIncreaseFramesWhileDisabled))
		{
			_frameNum ++;
		}
	}
	
	public void WriteFile ()
	{
		if (!string.IsNullOrEmpty(writePath) && _records != null)
		{
				Debug.Log("writing temp file to: " + writePath);
				
				MemoryStream ms = _records.BaseStream as MemoryStream;
				byte[] data = ms.ToArray();
				try
				{
					// Only IOException is caught; the writer is closed either way, so a failed
					// write loses the recording.
					File.WriteAllBytes(writePath, data);
				}
				catch (IOException ex)
				{
				Debug.Log("Error opening file for write: " + ex.Message);
				}
				
				_records.Close();
				_records = null;
			}
	}
	
	public void Dispose ()
	{
		WriteFile();
		_inputProcessor = null;

		if (_records != null) {
		_records.Close();
		
		}
		_records = null;
	}

}
