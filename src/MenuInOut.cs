/*
 * Animates the object in and out once on start. It snaps down, transparent and half-sized, then
 * waits delay seconds. It rises into full view over 0.3 s and stays for timeUp seconds. It then
 * rises again while fading and shrinking, and finally logs completion.
 */
using UnityEngine;
using Bombe;

public class MenuInOut : MonoBehaviour
{

	public float delay;
	public float timeUp = 3f;
	public float moveYAmount = 4f;

	void Start()
	{
		
		Script script = gameObject.AddComponent<Script>().DestroyOnComplete();

		script.Run(
			
			new Sequence(
			
				new Parallel(
					
					new MoveBy(0f, -moveYAmount, 0f),
					new AlphaTo(transform, 0f, 0.0f),
					new ScaleTo(0.5f, 0.5f, 0f)),

				new Delay(delay),

				new Parallel(
					
					new MoveBy(0f, moveYAmount, 0.3f, Ease.QuadOut),
					new AlphaTo(transform, 1f, 0.15f, Ease.QuadOut),
					new ScaleTo(1f, 1f, 0.3f, Ease.QuadOut)),

				new Delay(timeUp),

				new Parallel(
					
					new MoveBy(0f, moveYAmount, 0.3f, Ease.QuadOut),
					new AlphaTo(transform, 0f, 0.15f, Ease.QuadOut),
					new ScaleTo(0.5f, 0.5f, 0.3f, Ease.QuadOut)),

				new CallFunction(AnimationCompleted)));

		script.ForceUpdate();
	}

	private void AnimationCompleted()
	{
		Debug.Log("Done!");
	}

}
