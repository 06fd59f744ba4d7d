using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// WARNING: To get a handle on the correct way to serialize your assets with the correct platform dependencies, check out the queue classes in the AssetBundle folder.
/// 
/// Place this script on a UILabel to create a localized UI string.
/// <br /><br />
/// Currently, this is the only script we have for localizing assets The idea is set up a default font on a UI Label (Drag the asset in via the inspector).
/// If you want to use specific assets for a given region (Say a Japanese Font). You can set the desired and region in the properties for the same UI label.
/// fonts for a given region, say a Japanese font, drag and drop, add the region code and it will
/// </summary>

namespace LANNEVAN.Localization
{
	[ExecuteInEditMode]
	public class LocalizeText : MonoBehaviour
	{
		public string id; //The key for the localized string.
		[System.NonSerialized]
		public string region; // These are copied from the regionless string file format.

		public Font[] mFont; // The font to replace the default font with.
		public string[] mOverrideFontRegion; // The matching region code.
		public int mOverrideLength; // The desired size specification. This allows us to affect the default mFont[], mOverrideFontRegion
		public Font mDefaultFont; //The default font for the string. If you want to use the specified font in the inspector with the same region, use this option.

		void Awake()
		{
			// The region is set at Awake and by SetLocalization with a region; SetFont compares
			// against this stored field.
			region = LocalizationManager.regionPrefix;
			SetLocalization(region, this.id);
		}

		#region Public functions
		/// <summary>
		/// Sets the specified localized string, and the font if specified.
		/// </summary>
		/// <param name="reg">Reg. The desired region, check LanguageCode class for available regions</param>
        /// <param name="key"></param>
		public void SetLocalization(string reg, string key)
		{
			region = reg;
			Text label = GetComponent<Text>();

			if(label != null)
			{
				label.text = LocalizationManager.GetRegionString(reg, key);
			}

			SetFont();
		}

		/// <summary>
		/// Uses the current localization. This means, if we change the asset bundle at runtime, we can use this function
		/// to retrieve our new localization.
		/// </summary>
		/// <param name="key"></param>
		public void SetLocalization(string key)
		{
			Text label = GetComponent<Text>();

			if(label != null)
			{
				label.text = LocalizationManager.GetString(key);
			}

			SetFont();
		}

		void SetFont()
		{
			Text label = GetComponent<Text>();
			if(label == null)
			{
				return;
			}
			
			// mOverrideLength must not exceed the length of either array. The first matching
			// region with a non-null font wins.
			for(int i = 0; i < mOverrideLength; i++)
			{
				var regionName = mOverrideFontRegion[i];
				if(region == regionName && mFont[i] != null)
				{
					label.font = mFont[i];
					return;
				}
			}

			// The default font applies only when no override matched, and only if a default is
			// set.
			if(label.font != mDefaultFont && mDefaultFont != null)
			{
				label.font = mDefaultFont;
			}
		}
		#endregion
	}
}
