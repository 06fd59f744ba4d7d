using System.Collections.Generic;
using Bombe;

/// <summary>
/// The one input stream of a level: the sources added before it (mouse, remote, playback) queue
/// samples in world units with AddInput, and each step takes the next queued sample into current,
/// with changed set on that step only. State 1 is pressed (dragging), 0 released (up).
/// </summary>
public class ProcessInputSystem : Disposable, IStepSystem, ISystem
{
	/// <summary>
	/// The input state as written in the samples and the recorded files: 0 and 1.
	/// </summary>
	public enum State
	{
		up = 0,
		dragging = 1
	}

	public struct Sample
	{
		public float x;
		public float y;
		public int state;

		public Sample(float x, float y, int state)
		{
			this.x = x;
			this.y = y;
			this.state = state;
		}
	}

	/// <summary>
	/// While false, queued and new samples are dropped and current stays as it is.
	/// </summary>
	public bool enabled = true;

	public Sample current { get; private set; }
	public bool changed { get; private set; }

	private Queue<Sample> _queue = new Queue<Sample>();

	public void Initialize(SystemManager manager)
	{
	}

	public void AddInput(float x, float y, int state = 0)
	{
		if (enabled)
		{
			_queue.Enqueue(new Sample(x, y, state));
		}
	}

	public void Step()
	{
		changed = false;
		if (!enabled)
		{
			_queue.Clear();
			return;
		}
		if (_queue.Count > 0)
		{
			current = _queue.Dequeue();
			changed = true;
		}
	}

	public void Dispose()
	{
		_queue.Clear();
	}
}

/// <summary>
/// ProcessInputSystem.State under the name the swipe and tap systems read.
/// </summary>
public static class MouseButtonState
{
	public const int Up = (int)ProcessInputSystem.State.up;
	public const int Down = (int)ProcessInputSystem.State.dragging;
}

/// <summary>
/// ProcessInputSystem.State under the name the tutorial hand reads.
/// </summary>
public static class InputState
{
	public const int Released = (int)ProcessInputSystem.State.up;
	public const int Pressed = (int)ProcessInputSystem.State.dragging;
}

/// <summary>
/// ProcessInputSystem.State under the name the canvas tutorial hand reads.
/// </summary>
public static class ProcessInputState
{
	public const int Release = (int)ProcessInputSystem.State.up;
	public const int Press = (int)ProcessInputSystem.State.dragging;
}
