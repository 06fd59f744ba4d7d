using System.Collections.Generic;
using Bombe;
using UnityEngine;

/// <summary>
/// Runs one Bombe script at a time without a component; the owner calls Update. The script is
/// dropped once its Update returns 0 or more.
/// </summary>
public class ScriptRunner : Disposable
{
	private List<IAction> _actions = new List<IAction>();

	/// <summary>
	/// True while any action is unfinished.
	/// </summary>
	public bool running
	{
		get { return _actions.Count > 0; }
	}

	/// <summary>
	/// Stops what is running (as Stop does) and runs the action in its place.
	/// </summary>
	public void Run(IAction action)
	{
		Stop();
		_actions.Add(action);
	}

	/// <summary>
	/// Advances every action by dt. An action stopped or added by another during this call is
	/// skipped or left for the next call.
	/// </summary>
	public void Update(float dt, GameObject actor = null)
	{
		IAction[] actions = _actions.ToArray();
		for (int i = 0; i < actions.Length; i++)
		{
			if (_actions.Contains(actions[i]) && actions[i].Update(dt, actor) >= 0)
			{
				_actions.Remove(actions[i]);
			}
		}
	}

	/// <summary>
	/// Drops every running action, disposing those that hold something (such as a playing sound),
	/// so a later Run starts from scratch.
	/// </summary>
	public void Stop()
	{
		IAction[] actions = _actions.ToArray();
		_actions.Clear();
		for (int i = 0; i < actions.Length; i++)
		{
			Disposable disposable = actions[i] as Disposable;
			if (disposable != null)
			{
				disposable.Dispose();
			}
		}
	}

	public void Dispose()
	{
		Stop();
	}
}
