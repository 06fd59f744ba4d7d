/*
 * Turns the first touch into a world-space pointer each step and passes it to ProcessInputSystem.
 * While a touch is held the state is 1; otherwise the state is 0 and the position is zero. Each
 * new touch is offset by the last clamped position, so the pointer carries on from where the
 * previous touch left it.
 */
using System.CodeDom.Compiler;
using Bombe;
using UnityEngine;
using UnityEngine.UI; 
using LANNEVAN.Util;

using System.Security.Cryptography;



public class ATVRemoteInputSystem : Disposable, IStepSystem, ISystem
{
	private ProcessInputSystem _inputProcessor;

	private float							lastDownX;
	private float							lastDownY;
	private float							startTouchX;
	private float 							startTouchY;
	private int 							_prevState;

	public void Initialize(SystemManager manager)
	{
		_inputProcessor = manager.Get<ProcessInputSystem>();
		_prevState = 0;
	}

	public void Step()
	{
		int state = 0;
		Vector3 pos = Vector3.zero;
		Vector3 raw = Vector3.zero;
		
		if(Input.touchCount > 0)
		{
			if(Input.GetTouch(0).phase != TouchPhase.Canceled &&
			   Input.GetTouch(0).phase != TouchPhase.Ended)
			{
				state = 1;
				raw = Input.GetTouch(0).position;
				
				// While idle, startTouch holds the last position. For example, a start x of 300
				// plus a touch at x 50 gives 350, clamped to the screen width. The z of minus the
				// camera's z tells ScreenToWorldPoint to use that distance in front of the camera.
				raw = new Vector3(Mathf.Clamp(startTouchX + raw.x, 0, Screen.width),
								  Mathf.Clamp(startTouchY + raw.y, 0, Screen.height),
								  -Camera.main.transform.position.z);

				pos = Camera.main.ScreenToWorldPoint(raw);

				lastDownX = raw.x;
				lastDownY = raw.y;
			}	
		}

		if(state == 0)
		{
			startTouchX = lastDownX;
			startTouchY = lastDownY;
		}

		_inputProcessor.AddInput(pos.x, pos.y, state);
		_prevState = state;
	}

	public void Dispose()
	{

	}

}
