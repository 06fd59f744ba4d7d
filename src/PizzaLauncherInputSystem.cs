/*
 * Turns pointer input into launcher aim and shots. Each Step turns horizontal drags into rotation
 * changes on signalInputSwipe and short taps into signalInputShoot. After each shot a recoil
 * swings the launcher to MAX_ROTATION and blocks input until it ends. Long idle spells play
 * gameplay_slidefinger or gameplay_tapfire. Distances are screen pixels measured against
 * _inputPosBuffer, which Initialize scales to the screen width.
 */
using UnityEngine;
using Spine.Unity;
using Bombe;
using UnityEngine.UI;
using LANNEVAN.Sound;

public class PizzaLauncherInputSystem : Disposable, IStepSystem, ISystem {
	private ProcessInputSystem _inputSystem;
	private MouseInputSystem _mouseSystem;

	private Vector3 _currPos = Vector3.zero;
	private Vector3 _downPos = Vector3.zero;
	public Signal<float> signalInputSwipe;
	private float _inputPosBuffer = 18f;
	private bool _pressDown;
	private bool _shotReady = true;

	public float m_launcherRotation = 45f;
	
	public Signal<float> signalInputShoot;

	private SystemManager _manager;
	private Vector3 _lastShootPos;

	private int _shotDelay = 60;
	private int _shotNextFrame = 0;

	private int _stepsIdleSwipe = 0;
	private int _stepsIdleTap = 0;

	private bool _recoiling = false;
	private AnimatedFloat _recoilAngle = new AnimatedFloat(0);

	public float MIN_ROTATION = 15;
	public float MAX_ROTATION = 80;

	public void Initialize(SystemManager manager) {
		_inputSystem = manager.Get<ProcessInputSystem>();
		_mouseSystem = manager.Get<MouseInputSystem>();
		_manager = manager;
		signalInputSwipe = new Signal<float>();
		signalInputShoot = new Signal<float>();

		Vector3 screenPos = Camera.main.ViewportToScreenPoint(new Vector3(1, 1, 0f));
		Debug.Log(screenPos);
		Debug.Log(Screen.dpi);
		float widthInches = 109f;
		// The two 109 factors cancel, leaving 18 pixels per 388 of screen width: on a
		// 776-pixel-wide screen the buffer is 36.
		_inputPosBuffer = 109f * ((18*(screenPos.x/388))) / (widthInches == 0? 109: widthInches);
		Debug.Log("input buffer : " + _inputPosBuffer);

		pauseBtn = GameObject.Find("CanvasOverlay").transform.FindChild("btnPause").GetComponent<Button>();

	}

	public void Step() {
		UpdateSwipeInput();
		UpdateShootInput();
		UpdateRecoil();
		CheckIdleInput();
	}

	public Vector3 MousePosition()
	{
		// Every input source gives world points, so current is taken from world to screen points.
		return Camera.main.WorldToScreenPoint(new Vector3(_inputSystem.current.x, _inputSystem.current.y, 0f));
	}

	private void UpdateRecoil()
	{
		if(!_recoiling) {
			return;
		}
		_recoilAngle.Update(_manager.stepDeltaTime);
		// While recoiling, the animated angle is clamped and emitted each step so the launcher
		// follows the swing.
		m_launcherRotation = Mathf.Clamp(_recoilAngle._, MIN_ROTATION, MAX_ROTATION);
		signalInputSwipe.Emit(m_launcherRotation);
	}

	private void UpdateSwipeInput()
	{
		if(_recoiling) {
			return;
		}
		
		if(_mouseSystem.enabled) {
			_stepsIdleSwipe++;
		}

		// Releasing re-anchors the drag, and the first pressed step records where the press began.
		if(_inputSystem.current.state == MouseButtonState.Up) {
			_currPos = MousePosition();
			_pressDown = false;
		} else if(_inputSystem.current.state == MouseButtonState.Down) {
			if(!_pressDown) {
				_pressDown = true;
				_currPos = MousePosition();
			} else {
				Vector3 pos = MousePosition();
				// Each move past the buffer changes rotation by distance over buffer, capped at 15
				// degrees. A 72-pixel drag with buffer 36 adds 2 degrees, positive when the
				// pointer moves left.
				if(Vector3.Distance(_currPos, pos) > _inputPosBuffer) {
					_pressDown = false;
					// After a recoil _currPos is zero, so the drag is re-anchored here and this
					// move changes nothing.
					if(_currPos == Vector3.zero) {
						_currPos = MousePosition();
					}
					m_launcherRotation += Mathf.Clamp(Vector3.Distance(_currPos, pos) / _inputPosBuffer * (_currPos.x > pos.x ? 1 : -1), -15, 15);
					// Rotation stays within MIN_ROTATION and MAX_ROTATION, which are 15 and 80 by
					// default.
					m_launcherRotation = Mathf.Clamp(m_launcherRotation, MIN_ROTATION, MAX_ROTATION);
					signalInputSwipe.Emit(m_launcherRotation);
					_currPos = MousePosition();
					_stepsIdleSwipe = 0;
				}
			}
		}
	}

	private void CheckIdleInput()
	{
		//Idle swipe
		if (_stepsIdleSwipe > 600)
		{
			Camera.main.GetComponent<SndMan>().Play("gameplay_slidefinger");
			_stepsIdleSwipe = 0;
			_stepsIdleTap = 0;
		}

		//Idle tap
		if(_stepsIdleTap > 600)
		{
			Camera.main.GetComponent<SndMan>().Play("gameplay_tapfire");
			_stepsIdleSwipe = 0;
			_stepsIdleTap = 0;
		}

	}

	public Button pauseBtn;
	private bool _pauseDown = false;


	private void UpdateShootInput()
	{
		if(_recoiling) {
			return;
		}

		if (GlobalSystems.Get<PauseSystem>().isPaused || pauseBtn.GetComponent<PauseButtonController>().isPressed)
		{
			return;
		}

		if (_mouseSystem.enabled) {
			_stepsIdleTap++;
		}



		// A shot begins on the step the press goes down, and that press position is recorded.
		if(_shotReady && _inputSystem.changed && _inputSystem.current.state == MouseButtonState.Down) {
			_shotReady = false;
			_lastShootPos = MousePosition();
		}

		if(!_shotReady && _inputSystem.changed && _inputSystem.current.state == MouseButtonState.Up) 
		{
			_shotReady = true;

			// Releases at or above and to the right of a point 40 pixels below and left of the
			// pause button are ignored.
			Vector2 pausePos = Camera.main.ScreenToViewportPoint(new Vector2(pauseBtn.transform.position.x-40, pauseBtn.transform.position.y-40));

			if (Camera.main.ScreenToViewportPoint(Input.mousePosition).x >= pausePos.x && Camera.main.ScreenToViewportPoint(Input.mousePosition).y >= pausePos.y)
			{
				Debug.Log("IN RANGE");
				return;
			}

			// Fires only after the 60-frame cooldown and only when the release lands within three
			// buffers of the press, so a drag is not a shot. With buffer 36 that is 108 pixels.
			if (_manager.frameNum > _shotNextFrame && Vector3.Distance(_lastShootPos, MousePosition()) <= _inputPosBuffer * 3) {
				_shotNextFrame = _manager.frameNum + _shotDelay;
				UnityEngine.Debug.Log ("SHOOTING PIZZA");

				if (!GlobalSystems.Get<PauseSystem>().isPaused && !pauseBtn.GetComponent<PauseButtonController>().isPressed)
				{
					signalInputShoot.Emit (m_launcherRotation);
					_stepsIdleTap = 0;

					RecoilPosition();
				}
			}
		}
	}

	/// <summary>
	/// Swings the angle from its current value to MAX_ROTATION in half a second with a bounce, and
	/// plays the bounce sound after 0.25 seconds. At the end, rotation is set to MAX_ROTATION,
	/// input resumes, and _currPos is cleared so the next drag re-anchors.
	/// </summary>
	private void RecoilPosition()
	{
		_recoiling = true;
		_recoilAngle._ = m_launcherRotation;
		Script scr = Camera.main.gameObject.AddComponent<Script>().DestroyOnComplete();
		scr.Run(
			new Sequence( 
				new Parallel(



					new Sequence(
						new Delay(0.25f),
						new CallFunction(() => {
							GameObject.Find("Root").transform.FindChild("PizzaLauncher").GetComponent<PizzaLauncher>().m_sfxLauncherBounce.Play();
						})
					),

					new Sequence(
						new AnimateTo(_recoilAngle, MAX_ROTATION, 0.5f, Ease.BounceOut),
						new CallFunction(() => {
							_recoiling = false;
							m_launcherRotation = MAX_ROTATION;
							signalInputSwipe.Emit(m_launcherRotation);

							_currPos = Vector3.zero;
						})
					)
				)
			));
	}

	public void Dispose() {
		_inputSystem = null;
	}
}
