using UnityEngine;
using System.Collections;
using System.IO;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Bombe;

/// <summary>
/// Use the Preloader whenever a new scene is to be loaded.
/// </summary>
public class Preloader : MonoBehaviour {

	public TransitionAnimator transitionAnimator;
	private static AssetBundle _lastSceneBundle;
	public static  string   	nextLevel;
	public GameObject loadMarker;
	AsyncOperation async = null;    // When assigned, load is in progress.
	 
	public	GameObject	loaderBarOver;
	private	Image		loaderBarOverImage;
	
	private	float		total = 2f;
	private	float		percent = 0f;
	private	float		progress = 0f;
	private bool		_finish = false;
	private bool		_finishTrigger = false;
	
	private	float		_startPosition = 0f;
	private	float		_finishPosition = 0f;
	protected bool		_exiting = false;

	/// <summary>
	/// Displayed progress from 0 to 1, eased toward the async progress.
	/// </summary>
	private	AnimatedFloat	_percent = new AnimatedFloat(0f);

	// Use this for initialization	
	IEnumerator Start() 
	{
		if(loadMarker != null)
		{
			_startPosition	= loadMarker.transform.position.x;
			// The finish position mirrors the marker's start across the bar's position. A start of
			// 0 with the bar at 5 gives a finish of 10.
			_finishPosition	= _startPosition+(2*(loaderBarOver.transform.position.x-loadMarker.transform.position.x));
			
			loaderBarOverImage				= loaderBarOver.GetComponent<Image>();
			loaderBarOverImage.type			= Image.Type.Filled;
			loaderBarOverImage.fillMethod	= Image.FillMethod.Horizontal;
			loaderBarOverImage.fillAmount	= 0;
		}

		// Lets the previous scene finish unloading before the heavy work starts.
		yield return null; // allow scenes to switch cleanly
		
		if(nextLevel == null)
		{
			nextLevel = "TitleScene";		
		}

        // Scenes missing from the build are loaded from streamingAssets/<lowercased name>.unity3d
        // first.
        if (!Application.CanStreamedLevelBeLoaded(nextLevel))
        {
			string bundleName = nextLevel.ToLower() + ".unity3d";

			Debug.Log("Can't be streamed!");
			string filePath = Path.Combine(Application.streamingAssetsPath, bundleName);
            
            if (filePath.Contains("://"))
            {
                // There's no manual way.
                WWW www = new WWW(filePath);
                yield return www;
                _lastSceneBundle = www.assetBundle;
                www.Dispose();
                Debug.Log("Scene loaded from asset bundle.");
            }
            else
            {
                // There's no manual way.
                AssetBundleCreateRequest bundleLoadRequest = AssetBundle.LoadFromFileAsync(filePath);
                yield return bundleLoadRequest;
                _lastSceneBundle = bundleLoadRequest.assetBundle;
                Debug.Log("Scene loaded from asset bundle.");
            }
        }

		yield return Resources.UnloadUnusedAssets();
		System.GC.Collect();

		yield return null;
		Shader.WarmupAllShaders();

		yield return null; // allow eager garbage collection

		async = SceneManager.LoadSceneAsync(nextLevel);
		// Activation is held back until the bar reaches 1 and the transition out is created.
		async.allowSceneActivation = false;

        // start the new level: held back, it stops at 0.9 and is done only once activated, when this
        // object is gone, so the wait is for 0.9.
        while (async.progress < 0.9f) yield return null;

		// Unload(false) keeps the objects loaded from the bundle, so the pending scene load is not
		// affected.
		if(_lastSceneBundle != null)
		{
			Debug.Log("Cleaning up.");
	        _lastSceneBundle.Unload(false);
			Destroy(_lastSceneBundle);		
			_lastSceneBundle = null;
			Caching.CleanCache();
			yield return null;
		}

		_finish = true;
	}

	public static void Goto(string scene) {

		nextLevel = scene;
		GameObject prefab = Resources.Load<GameObject>("TransitionIn");
		Instantiate(prefab);
	}

	void Update() {
		_percent.Update(Time.unscaledDeltaTime);

		if(async != null && !_finish)
		{
			percent = async.progress;
			progress += Time.unscaledDeltaTime;

			_percent.AnimateTo(async.progress, 0.1f);
			// With activation held back, progress stops near 0.9, so waiting for 1 would never
			// finish. 0.85 is treated as loaded.
			if(percent >= 0.85f)
			{
				_finish=true;
			}
		}
		
		if(_finish && !_finishTrigger)
		{
			var finalTime = total-progress;
			if(finalTime<0) finalTime = 0.3f;
			// The final fill takes what is left of total (0.3 s once past it).
			_percent.AnimateTo(1, finalTime);
			_finishTrigger = true;
		}
		
		if(loadMarker != null)
		{
			loadMarker.transform.position = new Vector3(_startPosition+(_percent._*(_finishPosition-_startPosition)), loadMarker.transform.position.y, loadMarker.transform.position.z);
			loaderBarOverImage.fillAmount = _percent._;
		}
		
		// _exiting makes sure that activation and the transition out happen only once.
		if(_percent._ >= 1 && !_exiting)
		{
			_exiting = true;
			GameObject prefab = Resources.Load<GameObject>("TransitionOut");
			Instantiate(prefab);
			async.allowSceneActivation = true;
		}
	}
}
