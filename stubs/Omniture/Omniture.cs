// Stands in for the Omniture (Adobe) analytics SDK: nothing is sent and nothing is kept.
using System.Collections.Generic;

public static class Omniture
{
	public static void SetDebugLogging(bool enabled) { }

	public static void TrackAction(string action, Dictionary<string, string> contextData) { }

	public static void TrackState(string state, Dictionary<string, string> contextData) { }
}
