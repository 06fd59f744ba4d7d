/*
 * Plays a scene transition animation on unscaled time, since a pause sets timeScale to zero. An
 * inbound transition pauses the game, plays the animation and then loads the loading scene. An
 * outbound one survives the scene load, plays its animation, then unpauses and destroys its root.
 */
using UnityEngine;
using UnityEngine.UI;

using Bombe;

public class PreloadTransitionController : MonoBehaviour {
	public GameObject rootObject;
	public string animationName;
	public string preloadSceneName = "LoadingScene";
	public bool isTransitionIn = true;

	protected ScriptRunner _script = new ScriptRunner();
    void Awake() 
    {
    	RawImage mask = transform.Find("FillImage").GetComponent<RawImage>();
    	if(mask != null)
    	{
    		// The mask cutoff starts at 1 for an inbound transition and 0 for an outbound one, so
    		// each animation begins from the opposite fill.
    		mask.material.SetFloat("_Cutoff", isTransitionIn ? 1 : 0);
    	}
    }
    
	// Use this for initialization
	void Start () {
		PauseSystem pauser = GlobalSystems.Get<PauseSystem>(true);
		if(pauser.isPaused._ == false && isTransitionIn)
		{
			pauser.isPaused._ = true;
		}

		if(!isTransitionIn)
		{
			// Kept across the load so the outbound animation can play over the new scene.
			DontDestroyOnLoad(rootObject ?? gameObject);
		}

		Animator animator = GetComponent<Animator>();
		animator.updateMode = AnimatorUpdateMode.UnscaledTime;
		var script = new Sequence(new PlayAnimation(animator, animationName));
		if(isTransitionIn)
		{
			script.Add(new CallFunction(delegate() {
				UnityEngine.SceneManagement.SceneManager.LoadScene(preloadSceneName);
			}));
		}
		else
		{
			script.Add(new CallFunction(delegate() {
				Debug.Log("Unpausing.");
				// This call ends the pause that an inbound transition started.
				GlobalSystems.Get<PauseSystem>(true).isPaused._ = false;
				if(rootObject != null)
				{
					Destroy(rootObject);
				}
				else
				{	
					Destroy(gameObject);
				}
			}));
		}
		
		_script.Run(script);
	}
	
	void Update()
	{
		if(_script.running)
		{
			// The frame's unscaled delta, as the game is paused during the transition.
			_script.Update(Time.unscaledDeltaTime, gameObject);
		}
	}
}
