/*
 * On start, initializes Upsight with verbose logging, records the app_start milestone and prepares
 * its billboard.
 */
using UnityEngine;

public class UpsightInit : MonoBehaviour {
	void Start() {
		Upsight.init();
        Upsight.setLoggerLevel(UpsightLoggerLevel.UpsightLoggerLevelVerbose);
        Upsight.recordMilestoneEvent("app_start", null);
        Upsight.prepareBillboard("app_start");
	}
}
