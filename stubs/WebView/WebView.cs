// Stands in for the web view plug-in (WebViewObject), and NickTemplate's WebViewFactory and WebViewPage around it.
// No page is shown: LoadURL prints `[webview] URL`, visibility and margins are only kept.
using UnityEngine;

public class WebViewObject : MonoBehaviour
{
	public string url;
	public bool visible;
	public int marginLeft, marginTop, marginRight, marginBottom;

	public void LoadURL(string url)
	{
		this.url = url;
		Engine.Print("[webview] " + url);
	}

	public void SetVisibility(bool v) { visible = v; }

	public void SetMargins(int left, int top, int right, int bottom)
	{
		marginLeft = left; marginTop = top; marginRight = right; marginBottom = bottom;
	}

	public void Destroy() { Object.Destroy(gameObject); }
}

public class WebViewPage : MonoBehaviour
{
	public WebViewObject webViewObject;

	public void CloseView()
	{
		if (webViewObject != null) webViewObject.Destroy();
		webViewObject = null;
	}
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
