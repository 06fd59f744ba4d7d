/*
 * Captures the screen through a BlurScreenshot component on a temporary GameObject that persists
 * across scene loads. It keeps the latest texture in output and emits completed when the capture
 * ends. Devices whose model appears in the fixed list take the plain GrabScreen path, and all
 * others get the blurred capture. Step destroys the helper object once running is false, so it
 * lives until the capture callback has fired.
 */
using UnityEngine;
using Bombe;
using System;

public class ScreenCapSystem : Disposable, IStepSystem, ISystem
{
	public Texture2D output { get; protected set; }
	public bool running { get; protected set; }
	public Signal completed { get; protected set; }
	public bool isLowEndDevice {get; protected set;}

	protected GameObject _instance;

	public ScreenCapSystem()
	{
		completed = new Signal();

		string[] deviceArray = { "iPhone4,1", "iPad2,1", "iPad2,2", "iPad2,3", "iPad2,4", "iPad3,1", "iPad3,2", "iPad3,3"};
		
		String device = SystemInfo.deviceModel;
		if(Array.IndexOf(deviceArray, device) > -1)
		{
			isLowEndDevice = true;    
		}
		else
		{
			isLowEndDevice = false;
		}
	}

	public void CaptureBlurred(int radius, int iterations)
	{
		_instance = new GameObject("ScreenCapProcessor");
		UnityEngine.Object.DontDestroyOnLoad(_instance);
		
		running = true;

		Action<Texture2D> complete = delegate(Texture2D texture) {
			// The previous texture is destroyed, so a caller still holding it ends up with a
			// destroyed texture.
			if(output != null)
				UnityEngine.Object.Destroy(output);
			
			output = texture;
			running = false;
			
			completed.Emit();

			Debug.Log("Complete!");
		};

		var blur = _instance.AddComponent<BlurScreenshot>();
		
		if(!isLowEndDevice)
		{
			Debug.Log("Capturing un-blurred for low end device.");
			blur.GrabScreenBlurred(radius, iterations, complete);
		}
		else
		{
			blur.GrabScreen(complete);
		}
	}

	public void Initialize(SystemManager system)
	{
	}

	public void Step()
	{
		// Runs every step, so the helper is removed on the first step after completion.
		if(running == false && _instance != null)
		{
			UnityEngine.Object.Destroy(_instance);
			_instance = null;
		}
	}

	public void Dispose()
	{
	}
}
