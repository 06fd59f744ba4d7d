using NickTemplate;
using UnityEngine;

namespace Player
{
	/// <summary>
	/// The legal pages scene (the web view sample): SampleWebViewSceneController with its WebViewFactory, above the two
	/// PageUpdaters it reports through (eula.htm and pp.htm, shipped in StreamingAssets), and the WebViewPage object
	/// with AutoCloseWebView. It opens on the page that the controller's default names.
	/// </summary>
	public static class LegalPages
	{
		const string RemoteURL = "https://legal.example.com";

		public static void Register()
		{
			Engine.RegisterScene("LegalPages", Build);
		}

		static void Build()
		{
			Player.Build.MainCamera();
			var controller = Player.Build.Add<SampleWebViewSceneController>("WebViewSample");
			controller.webViewFactory = controller.gameObject.AddComponent<WebViewFactory>();
			Updater("EulaUpdater", controller.transform, "eula.htm");
			Updater("PrivacyUpdater", controller.transform, "pp.htm");
			var page = Player.Build.Add<WebViewPage>("WebViewPage");
			page.gameObject.AddComponent<AutoCloseWebView>();
		}

		static void Updater(string name, Transform parent, string pageName)
		{
			var updater = Player.Build.Add<PageUpdater>(name, parent);
			updater.pageName = pageName;
			updater.remoteURL = RemoteURL;
		}
	}
}
