/*
 * Feeds the left mouse button and the cursor position into ProcessInputSystem as world
 * coordinates.
 */
using UnityEngine;


public class MouseInputSystem : Bombe.Disposable, IStepSystem, ISystem
{
	private ProcessInputSystem _inputProcessor;
	private int _prevState;
	private float prevX;
	private float prevY;
	public bool enabled = true;

	public void Initialize(SystemManager manager)
	{
		_inputProcessor = manager.Get<ProcessInputSystem>(true);
		_prevState = 0;
	}
	
	public void Step()
	{
		if(enabled) {
			int state = Input.GetMouseButton(0) ? 1 : 0;
			// A depth of minus the camera's z projects the cursor onto the z=0 plane for a camera
			// placed at negative z.
			Vector3 worldPos = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y,  -Camera.main.transform.position.z));
			// Input is sent only when the position or button state changes. prevX and prevY start
			// at 0, so a cursor at world (0,0) with the button up sends nothing on the first step.
			if(prevX != worldPos.x || prevY != worldPos.y || _prevState != state)
			{
				_inputProcessor.AddInput(worldPos.x, worldPos.y, state);
				prevX = worldPos.x;
				prevY = worldPos.y;
			}
			// Updated every step, so a press without movement is reported once.
			_prevState = state;
		}
	}
	
	public void Dispose()
	{
		
	}
}
