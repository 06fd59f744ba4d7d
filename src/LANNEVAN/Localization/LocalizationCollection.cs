/*
 * Stores localized strings in a ScriptableObject as a serializable list of region, key and text
 * entries. Lookups go through a two-level dictionary, first by region and then by key, which is
 * built lazily from the list. Adding or clearing marks it dirty, so the next access to lookup
 * rebuilds it. A missing entry yields an entry with empty text rather than null.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace LANNEVAN.Localization
{
	[Serializable]
	public class LocalizationFormat
	{
		public string region;
		public string key;
		public string text;

		public LocalizationFormat(string region, string key, string text)
		{
			this.region = region;
			this.key = key;
			this.text = text;
		}
	}

	[Serializable]
	public class LocalizationCollection : ScriptableObject
	{
		public List<LocalizationFormat> localizations;
		
		public Dictionary<string, Dictionary<string, LocalizationFormat>> lookup
		{
			get
			{
				if(_lookup == null || _isDirty)
				{
					_lookup = new Dictionary<string, Dictionary<string, LocalizationFormat>>();
					foreach(var localization in localizations)
					{
						if(!_lookup.ContainsKey(localization.region))
						{
							_lookup.Add(localization.region, new Dictionary<string, LocalizationFormat>());
						}
						var keyDict = _lookup[localization.region];
						// Dictionary.Add throws on a duplicate key within one region, so each
						// region and key pair may appear only once in the list.
						keyDict.Add(localization.key, localization);
					}
					_isDirty = false;
				}
				return _lookup;
			}
		}

		Dictionary<string, Dictionary<string, LocalizationFormat>> _lookup;
		bool _isDirty = true;

		public void ClearAll()
		{
			_lookup = null;

			if(localizations != null)
				localizations.Clear();

			_isDirty = true;
		}

		//http://unity3d.com/learn/tutorials/topics/scripting/scriptableobject-save-system
		public void AddLocalization(LocalizationFormat localization)
		{
			if(localizations == null)
				localizations = new List<LocalizationFormat>();

			localizations.Add(localization);
			_isDirty = true;
		}

		#region Getters
		public bool HasLocalization(string region, string id)
		{
			// A null region or id is treated as absent rather than passed to ContainsKey.
			if(region != null && id != null)
			{
				if(lookup.ContainsKey(region) && lookup[region].ContainsKey(id))
				{
					return true;
				}
			}
			return false;
		}

		public LocalizationFormat GetLocalization(string region, string id)
		{
			if(HasLocalization(region, id))
			{
				return lookup[region][id];
			}
			// An unknown region or id gives a new entry with empty text, so callers can read its
			// text without a null check.
			return new LocalizationFormat(region, id, string.Empty);
		}
		#endregion

	}
}
