using System;
using UnityEngine;

namespace LANNEVAN.Localization
{
	public class LocalizationTools 
	{
		#region Member Fields

		// NOTE: This needs to be fixed, however for now it will be our fail save if a pref cannot be found.
		static string _defaultRegion = "en-US";
		static string _defaultLanguage = "en";
		#endregion

		#region Accessors
		public static string regionCode {
			get { return _region; }
		}

		public static string language {
			get {
				return _language;
			}
		}
		#endregion


		static string _region;
		static string _language;

		/// <summary>
		/// Reads the device locale through Android Java. On other platforms this call fails, and the
		/// default region and language stand.
		/// </summary>
		static LocalizationTools()
		{
			SetAndroidRegion();
		}

		static string SetAndroidRegion()
		{
			if(_region == null)
			{
				try
				{
					var localeClass = new AndroidJavaClass("java.util.Locale");
					var locale = localeClass.CallStatic<AndroidJavaObject>("getDefault");
					var localeName = locale.Call<String>("toString");

					// A Java locale string like "en_US" becomes language "en" and region "en-US".
					// Parts after the second underscore are dropped.
					var locArray = localeName.Split('_');
					_language = locArray[0];
				
					localeName = _language;
					if(locArray.Length > 1)
					{
						localeName = _language + "-" + locArray[1];
					}
					_region = localeName;
				}
				catch(Exception)
				{
					_language = _defaultLanguage;
					_region = _defaultRegion;
				}
			}
			return _region;
		}
	}
}
