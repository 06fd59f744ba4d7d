// Stand-in for UnityEngine.AndroidJavaObject and AndroidJavaClass: answers the device-locale calls the localization code makes.
using System;

namespace UnityEngine
{
	public class AndroidJavaObject : IDisposable
	{
		/// <summary>Host: the device's locale as Java's Locale.toString() gives it ("en", "fr_FR"...).</summary>
		public static string DeviceLocale = "en";

		internal readonly string _className;

		public AndroidJavaObject(string className, params object[] args) { _className = className; }

		/// <summary>java.util.Locale.getDefault() gives a Locale; its toString() gives DeviceLocale.</summary>
		public ReturnType CallStatic<ReturnType>(string methodName, params object[] args)
		{
			if (_className == "java.util.Locale" && methodName == "getDefault") return (ReturnType)(object)new AndroidJavaObject("java.util.Locale");
			return default(ReturnType);
		}

		public ReturnType Call<ReturnType>(string methodName, params object[] args)
		{
			if (_className == "java.util.Locale" && methodName == "toString") return (ReturnType)(object)DeviceLocale;
			return default(ReturnType);
		}

		public void Dispose() { }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}
}
