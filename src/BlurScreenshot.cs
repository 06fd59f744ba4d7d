/*
 * Captures the current screen into a new Texture2D, optionally blurred by LinearBlur, and hands it
 * to a callback. The instance methods start coroutines that wait for the end of the frame, so
 * rendering is finished before the static GrabScreen reads the pixels.
 */
using System;
using System.Collections;
using UnityEngine;
using LANNEVAN.Util;

public class BlurScreenshot : MonoBehaviour {
	public static Texture2D GrabScreen () {
		var renderTexture = RenderTexture.GetTemporary(Screen.width, Screen.height);
		foreach (var camera in Camera.allCameras) {
			// Each camera renders into its own target texture; cameras with none render to the
			// screen.
			RenderTexture.active = camera.targetTexture;
			camera.Render();
		}
		// Back to the screen, which ReadPixels reads.
		RenderTexture.active = null;

		// Every call allocates a new screen-sized texture, which the caller then owns.
		var outputTexture = new Texture2D(Screen.width , Screen.height);
		outputTexture.ReadPixels(new Rect(0, 0, Screen.width , Screen.height), 0, 0);
		outputTexture.Apply();
		
		RenderTexture.ReleaseTemporary(renderTexture);
		return outputTexture;
	}

	public void GrabScreenBlurred (int radius, int iterations, Action<Texture2D> callback) {
		StartCoroutine(GrabScreenBlurredRoutine(radius, iterations, callback));
	}

	public void GrabScreen (Action<Texture2D> callback) {
		StartCoroutine(GrabScreenRoutine(callback));
	}

	protected IEnumerator GrabScreenRoutine (Action<Texture2D> callback) {
		yield return new WaitForEndOfFrame();
		var output = GrabScreen();
		callback(output);
	}

	protected IEnumerator GrabScreenBlurredRoutine (int radius, int iterations, Action<Texture2D> callback) {
		yield return new WaitForEndOfFrame();
		var output = LinearBlur.Blur(GrabScreen(), radius, iterations);
		callback(output);
	}
}
