/*
 * Keeps a local copy of a page file in persistent data storage and refreshes it from a remote URL.
 * UpdatePage refreshes straight away if a local copy exists. Otherwise it first copies the bundled
 * copy from streaming assets through WWW and then refreshes, whether or not that copy succeeded.
 * Each refresh reports its outcome by sending OnPageUpdated with a bool up the transform
 * hierarchy.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.IO;

public class PageUpdater : MonoBehaviour 
{
	public string pageName;
	public string remoteURL;
	string localPath;
	
	/// <summary>
	/// Built once on first access and then cached, so pageName must be set before anything reads
	/// LocalPath.
	/// </summary>
	public string LocalPath
	{
		get
		{
			if (string.IsNullOrEmpty(localPath))
				localPath = Application.persistentDataPath + "/" + pageName;
			
			return localPath;
		}
	}
	
	
	private IEnumerator RefreshPage()
	{
		// The request URL is remoteURL and pageName joined by a slash, so remoteURL should not end
		// with one.
		WWW request = new WWW(remoteURL + "/" + pageName);
		
		yield return request;
		
		if (! string.IsNullOrEmpty(request.error))
		{
			Debug.Log("Error loading URL: " + request.error);
			// Network errors leave any existing local file untouched and report false.
			PageUpdated(false);
		}
		else if (! string.IsNullOrEmpty(request.text)) 
		{
			try
			{
				// Writes the raw bytes rather than the text, so the file matches the download byte
				// for byte; an empty body never reaches this line.
				File.WriteAllBytes(LocalPath, request.bytes);
				PageUpdated(true);
			}
			catch(Exception e)
			{
				Debug.Log(e.ToString());
				PageUpdated(false);
			}
		}
		else // Didn't have any text to update page
		{
			PageUpdated(false);
		}
	}
	
	private void CopyDefaultPage()
	{
		if (File.Exists(LocalPath)) // If there is an old copy, update it!
		{
			// Started by method name, so renaming RefreshPage without updating this string stops
			// the refresh.
			StartCoroutine("RefreshPage");
		}
		else // Copy it...
		{
			string streamingPath = Application.streamingAssetsPath + "/" + pageName;
			StartCoroutine(GetFile(streamingPath));
		}
	}
	
	/// <summary>
	/// Waits for the WWW request before reading its bytes. Refresh is tried whether or not the copy
	/// worked.
	/// </summary>
	IEnumerator GetFile(string path)
	{
		WWW w = new WWW(path);
		yield return w;
		
		if(!string.IsNullOrEmpty(w.error))
		{
			Debug.Log("File " + path + " could not be retreieved!");
		}
		else
		{
			try
			{
				Debug.Log("File " + path + " retrieved.");
				
				// A failed write is only logged; the refresh below still runs and may write the
				// file itself.
				File.WriteAllBytes(LocalPath, w.bytes);
				
				if(File.Exists(LocalPath))
				{
					Debug.Log("File written to " + LocalPath);
				}
				else
				{
					Debug.Log("File could not be written to " + LocalPath + "!");
				}
			}
			catch(Exception e)
			{
				Debug.Log(e.ToString());
			}
		}
		
		StartCoroutine("RefreshPage");
	}
    
    public void PageUpdated(bool success)
    {
        // DontRequireReceiver keeps this quiet when no object above handles OnPageUpdated.
        SendMessageUpwards("OnPageUpdated", success, SendMessageOptions.DontRequireReceiver);
    }
	
	#region PUBLIC FUNCTIONS
	public void UpdatePage()
	{
		CopyDefaultPage();
	}
	#endregion
}
