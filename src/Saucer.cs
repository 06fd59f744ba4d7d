/*
 * Animates a saucer. After a short random delay it drops 8 units over 2 s, then bobs up and down
 * forever with a random height and period; Update drives this every frame.
 */
using UnityEngine;
using Bombe;

public class Saucer : MonoBehaviour
{
	public 	Sprite		shieldDownSprite;
	public 	bool		shieldsUp = true;

	protected ScriptRunner	_script = new ScriptRunner();

	private void Start()
	{
		float bobHeight = UnityEngine.Random.Range(0.5f, 2f);
		float startDelay = UnityEngine.Random.Range(0.8f, 1f);
		float bobTime = UnityEngine.Random.Range(1f, 1.5f);

		_script.Run(
			new Sequence(
				new Delay(startDelay),
				new MoveBy(0f, -8f, 2f, Ease.BackOut),
				new Parallel(
					new Repeat(
						new Sequence(
							new MoveBy(0f, bobHeight, bobTime, Ease.SineInOut),
							new MoveBy(0f, -bobHeight, bobTime, Ease.SineInOut)
						)
					)
				)
			)
		);
		// The integer overload of Random.Range excludes its upper bound, so the skeleton animation
		// is advanced by 0, 1 or 2 seconds.
		float flyTime = UnityEngine.Random.Range(0,3);
		GetComponentInChildren<SkeletonAnimation>().state.Update(flyTime);

	}

	private void Update()
	{
		if (_script.running)
		{
			_script.Update(Time.deltaTime, gameObject);
		}
	}
	public void AnimateShieldDown()
	{
		// The one-shot "Hit" is followed by the looping shieldless idle, queued on the same track.
		GetComponentInChildren<SkeletonAnimation>().state.SetAnimation(0, "Hit", false);
		GetComponentInChildren<SkeletonAnimation>().state.AddAnimation(0, "IdleNoSheilds", true, 0);
	}
}
