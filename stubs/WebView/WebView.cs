// Stands in for the web view plug-in (WebViewObject), and NickTemplate's WebViewFactory and WebViewPage around it.
// No page is shown: LoadURL prints `[webview] URL`; visibility and margins are ignored.
using UnityEngine;

public class WebViewObject : MonoBehaviour
{
	public void LoadURL(string url)
	{
		Engine.Print("[webview] " + url);
	}

	public void SetVisibility(bool v) { }

	public void SetMargins(int left, int top, int right, int bottom) { }

	public void Destroy() { Object.Destroy(gameObject); }
}

public class WebViewPage : MonoBehaviour
{
	// The page on show is the web view that SampleWebViewSceneController opens and closes: this one holds none.
	public void CloseView() { }
}

namespace NickTemplate
{
	public class WebViewFactory : MonoBehaviour
	{
		public WebViewObject CreateWebViewObject()
		{
			return new GameObject("WebViewObject").AddComponent<WebViewObject>();
		}
	}
}
