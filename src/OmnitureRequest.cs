/*
 * Turns alternating key, value arguments into a dictionary and forwards it to Omniture; e.g.
 * ("a","1","b","2") gives {a:1, b:2}.
 */
using System.Collections.Generic;
using UnityEngine;

public static class OmnitureRequest 
{
	public static void TrackAction(string id, params string[] args)
	{
		var dict = new Dictionary<string, string>();
		for (var i = 0; i < args.Length; i+= 2)
		{
			dict.Add(args[i], args[i+1]);
		}
		
		Omniture.TrackAction(id, dict);
	}
	
	public static void TrackState (string id, params string[] args) {
		Debug.Log ("Omniture state: "+id);
		// With no arguments the state is sent with a null dictionary, unlike TrackAction's empty
		// one.
		Dictionary<string, string> dict = null;
		if (args.Length > 0) {
			dict = new Dictionary<string, string>();
			for (var i = 0; i < args.Length; i+= 2) {
				dict.Add(args[i], args[i+1]);
			}	
		}
		
		Omniture.TrackState(id, dict);
	}
}
