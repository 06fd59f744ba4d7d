/*
 * Registers the available languages with LocalizationManager, then runs a coroutine that loads two
 * asset bundles from StreamingAssets: first the locale bundle for the chosen region, then the
 * title scene bundle. Only after both finish does it give the locale bundle to LocalizationManager
 * and load the title scene. SetAvailableLanguages must come first, because the regionPrefix read
 * to build the locale path is computed from that list once and cached.
 */
using System;
using System.Collections;
using Bombe;
using LANNEVAN.Localization;
using UnityEngine;

public class LocalizationLoader : Disposer
{
    private AssetBundle locale;
    private AssetBundle title;

    public string[] availableLocalizations;

    void Start()
    {
		LocalizationManager.SetAvailableLanguages(availableLocalizations);

        Debug.Log("Getting region from plugin...");
        Debug.Log("Plugin detected langugage: " + LocalizationTools.language);
        Debug.Log("Plugin detected code: " + LocalizationTools.regionCode);

        StartCoroutine(LoadLocalDefault());
    }

    public IEnumerator LoadLocalDefault()
    {
        yield return null;

        // Unload(true) also frees assets already loaded from an earlier locale bundle.
        if (locale != null)
        {
            locale.Unload(true);
            locale = null;
        }

		// Each yield waits for the nested coroutine to finish, so the bundles load one after the
		// other.
		yield return StartCoroutine(LoadLocal());
		yield return StartCoroutine(LoadTitle());

		OnLocalizationLoaded();
    }

	protected void OnLocalizationLoaded()
	{
		LocalizationManager.SetLoadedBundle(locale);
		SceneHelper.LoadScene("TitleScene");
	}

    protected IEnumerator LoadTitle()
    {
        string filePath = System.IO.Path.Combine(Application.streamingAssetsPath, "titlescene.unity3d");
        if (filePath.Contains("://"))
        {
            // There's no manual way.
            WWW www = new WWW(filePath);
            yield return www;
            title = www.assetBundle;
            www.Dispose();
            Debug.Log("Title loaded");

        }
        else
        {
            // There's no manual way.
            AssetBundleCreateRequest bundleLoadRequest = AssetBundle.LoadFromFileAsync(filePath);
            yield return bundleLoadRequest;
            title = bundleLoadRequest.assetBundle;
            Debug.Log("Title loaded");
        }
    }

    protected IEnumerator LoadLocal()
	{
        // For example, a regionPrefix of es gives the file locale.es.
        string filePath = System.IO.Path.Combine(Application.streamingAssetsPath, "locale." + LocalizationManager.regionPrefix.ToLower());

		if (filePath.Contains("://"))
		{
			// There's no manual way.
			WWW www = new WWW(filePath);
			yield return www;
			locale = www.assetBundle;
			www.Dispose();
		}
		else
		{
            // There's no manual way.
            AssetBundleCreateRequest bundleLoadRequest = AssetBundle.LoadFromFileAsync(filePath);
			yield return bundleLoadRequest;
			locale = bundleLoadRequest.assetBundle;
		}
	}
}
