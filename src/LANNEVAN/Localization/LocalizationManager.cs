using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// There are two main API's we use here, GetString, and GetRegionString.<br /><br />
/// 
/// GetString: Returns the String for the current region language. If you load another localization at runtime, it will return those strings.<br />
/// GetRegionString: Takes a regionPrefix as it's first parameter, this allows you to get specific localizations regardless of the current loaded localization.<br />
/// </summary>
namespace LANNEVAN.Localization
{
    /// <summary>
    /// Resolves the region prefix once and for all, and serves strings from a Resources collection
    /// and audio from the loaded bundle.
    /// </summary>
    public class LocalizationManager
    {
		#region Member Fields
		public static readonly string defaultLang = "en"; //en-US

		static string localizationPath = "Assets/LocalizationBundles"; // This should always match the build output directory. 
		                                                               // We use it to simulate a file/folder structure for all the localized content.
		#endregion
		#region Accessors
		static string _regionPrefix;
		static LocalizationCollection _collection;
        public static AssetBundle loadedBundle { get; private set; }
        public static bool isReady { get; private set; }

		/// <summary>
		/// The two three letter code of the current regional language. This value cannot be set.
		///<para/>
		/// Example:
		/// <example>
		/// 	en or es
		/// </example>
		/// </summary>
		public static string regionPrefix
		{
			get
			{
				if(_regionPrefix == null)
				{
					// Computed once on first read. A later SetAvailableLanguages does not change
					// it.
					_regionPrefix = GetLocalizationFromAvailable();
					Debug.Log("Setting the region prefix to: " + _regionPrefix);
				}
				return _regionPrefix;
			}
		}

		static LocalizationCollection collection
		{
			get
			{
				if(_collection == null)
				{
					_collection = Resources.Load("localization") as LocalizationCollection;
				}
				return _collection;
			}
		}

        static string[] _localizations;
		#endregion
		#region Path Getters

		/// <summary>
		/// Gets a AudioClip from the current localized asset bundle.
		/// </summary>
		/// <returns>The clip.</returns>
		/// <param name="path">Path of the file you want to retrieve. Example: audio/sfx/sample</param>
		public static AudioClip LoadClip(string path)
		{
			// Bundle asset paths look like Assets/LocalizationBundles/en/audio/sfx/sample. .wav is
			// tried before .mp3.
			string finalPath = localizationPath + "/" + regionPrefix + "/" + path;
			// Throws if no bundle has been set yet.
			System.Func<string, AudioClip> loadAsset = loadedBundle.LoadAsset<AudioClip>; 
			
			AudioClip result = loadAsset(finalPath + ".wav");
			if(result == null)
			{
				result = loadAsset(finalPath + ".mp3");
			}

			return result;
		}

		static List<string> _bundleAssetNames;
		/// <summary>
		/// Allows you to load more than one asset at a time from the local asset bundle.
		/// </summary>
		/// <returns>The clips.</returns>
		/// <param name="path">Path.</param>
		public static AudioClip[] LoadClips(string path)
		{
			// Matches by a case-insensitive prefix against every asset name, so "audio/sfx" also
			// matches "audio/sfx2/...".
			string finalPath = localizationPath + "/" + regionPrefix + "/" + path;
			string finalPathToLower = finalPath.ToLower();
			// _bundleAssetNames is null until SetLoadedBundle runs.
			var assets = _bundleAssetNames.FindAll(delegate (string assetPath)
			{
                                       return assetPath.ToLower().StartsWith(finalPathToLower);
			});

			AudioClip[] clips = new AudioClip[assets.Count];

			for (int i = 0; i < assets.Count; i++)
			{
				//Because we're working with assetBundle.GetAllAssetNames, the paths are relative to project but still have the extenions.
				//LoadAsset handles this for us.
				clips[i] = loadedBundle.LoadAsset<AudioClip>(assets[i]); 
			}
			return clips;
		}
		#endregion

		#region Localized Strings
		/// <summary>
		/// Will provide a format string for the current localization
		/// </summary>
		/// <param name="id"></param>
		/// <returns></returns>
		public static string GetString(string id)
		{
			return GetRegionString(regionPrefix, id);
		}

		/// <summary>
		/// Will provide a formated string for the specified localization
		/// </summary>
		/// <param name="reg"></param>
		/// <param name="id"></param>
		/// <returns></returns>
		public static string GetRegionString(string reg, string id)
		{
			// Checked on every call, because a null result from Resources.Load is not cached.
			if(collection == null)
			{
				Debug.LogWarning("Localizations not included in the project.");
				return string.Empty;
			}

			return collection.GetLocalization(reg, id).text;
		}
		#endregion


		//* ------------------------------- Public static functions

		/// <summary>
		/// Sets the loaded asset bundle. Called internally.
		/// </summary>
		/// <param name="bundle"></param>
		public static void SetLoadedBundle(AssetBundle bundle)
		{
            isReady = true;
            // Asset names are cached for the prefix search in LoadClips.
            _bundleAssetNames = new List<string>(bundle.GetAllAssetNames());
            loadedBundle = bundle;
		}

        public static void SetAvailableLanguages(string[] langs)
        {
            _localizations = new string[langs.Length];
            for (int i = 0; i < langs.Length; i++)
            {
                _localizations[i] = langs[i].ToLower();
            }
        }

        // Returns the correct localization even if there is no exact match.
        public static string GetLocalizationFromAvailable()
        {
            var code = LocalizationTools.regionCode.ToLower();
            // Throws if SetAvailableLanguages has not been called.
            for (int i = 0; i < _localizations.Length; i++)
            {
                var available = _localizations[i].ToLower();

                if (available.Equals(code))
                {
                    return _localizations[i];
                }
            }

            var lang = LocalizationTools.language.ToLower();
            for (int i = 0; i < _localizations.Length; i++)
            {
                var available = _localizations[i].Split('-')[0].ToLower();

                if (available.Equals(lang))
                {
                    return _localizations[i];
                }
            }

            return defaultLang;
        }
    }
}
