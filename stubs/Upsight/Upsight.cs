// Stands in for the Upsight ad/analytics SDK (Upsight, UpsightManager, UpsightLoggerLevel). The ad service is not
// rebuilt: prepareBillboard shows a billboard only when the network is reachable (prints `[ad] billboard SCOPE` and
// raises onBillboardAppearEvent), destroyBillboard takes it down; milestones are not recorded and nothing is granted.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum UpsightLoggerLevel
{
	UpsightLoggerLevelVerbose
}

public static class Upsight
{
	static string _billboard;

	public static void init() { }

	public static void setLoggerLevel(UpsightLoggerLevel level) { }

	public static void recordMilestoneEvent(string scope, Dictionary<string, object> properties = null) { }

	public static void prepareBillboard(string scope)
	{
		if (Application.internetReachability == NetworkReachability.NotReachable) return;
		_billboard = scope;
		Engine.Print("[ad] billboard " + scope);
		UpsightManager.RaiseAppear(scope);
	}

	public static void destroyBillboard(string scope)
	{
		if (_billboard == null) return;
		var shown = _billboard;
		_billboard = null;
		UpsightManager.RaiseDismiss(shown);
	}
}

public class UpsightManager : MonoBehaviour
{
	public static event Action<string> onBillboardAppearEvent;
	public static event Action<string> onBillboardDismissEvent;

	internal static void RaiseAppear(string scope) { if (onBillboardAppearEvent != null) onBillboardAppearEvent(scope); }

	internal static void RaiseDismiss(string scope) { if (onBillboardDismissEvent != null) onBillboardDismissEvent(scope); }
}
