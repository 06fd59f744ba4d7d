using System.IO;
using LANNEVAN.Localization;
using UnityEngine;

namespace Player
{
	/// <summary>
	/// Boot, the first scene: LocalizationLoader (offering the locales shipped in StreamingAssets, "en") with
	/// UpsightInit, and AndroidRotationLock on its own object, since it keeps that object across scenes. Registers the
	/// "localization" collection that LocalizeText and GetString read, from StreamingAssets/localization.txt (one
	/// "region TAB key TAB text" a line).
	/// </summary>
	public static class Boot
	{
		public static void Register()
		{
			Engine.RegisterScene("Boot", Build);
			var collection = ScriptableObject.CreateInstance<LocalizationCollection>();
			string file = Path.Combine(Application.streamingAssetsPath, "localization.txt");
			if (File.Exists(file))
			{
				foreach (var line in File.ReadAllLines(file))
				{
					var parts = line.Split('\t');
					if (parts.Length == 3)
						collection.AddLocalization(new LocalizationFormat(parts[0], parts[1], parts[2]));
				}
			}
			Engine.RegisterResource("localization", collection);
		}

		/// <summary>
		/// For a builder of a scene the player was started at (as the editor's play button would): the locale bundle
		/// is not loaded then, so load it as LocalizationLoader does, offering the same locales.
		/// </summary>
		public static void LoadLocale()
		{
			if (LocalizationManager.isReady)
				return;
			LocalizationManager.SetAvailableLanguages(Locales);
			string file = Path.Combine(Application.streamingAssetsPath, "locale." + LocalizationManager.regionPrefix.ToLower());
			LocalizationManager.SetLoadedBundle(AssetBundle.LoadFromFile(file) ?? new AssetBundle());
		}

		static readonly string[] Locales = { "en" };

		static void Build()
		{
			var loader = Player.Build.Object("LocalizationLoader", null, typeof(LocalizationLoader), typeof(UpsightInit));
			loader.GetComponent<LocalizationLoader>().availableLocalizations = Locales;
			Player.Build.Add<AndroidRotationLock>("AndroidRotationLock");
		}
	}
}
