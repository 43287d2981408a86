// Stand-in for the AppsFlyer SDK (not AppsFlyer's code): a plain attribution tracker that logs each hit.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Calls only log here, unlike the AppsFlyer SDK, which sends launches and events to its service.
/// </summary>
public static class AppsFlyer {
    public static void setAppsFlyerKey(string key) { Debug.Log("[AppsFlyer] key " + key); }
    public static void setAppID(string appId) { Debug.Log("[AppsFlyer] app id " + appId); }
    public static void setCurrencyCode(string currencyCode) { Debug.Log("[AppsFlyer] currency " + currencyCode); }
    public static void setCustomerUserID(string id) { Debug.Log("[AppsFlyer] customer " + id); }
    public static void loadConversionData(string callbackObject, string callbackMethod, string callbackFailedMethod) { Debug.Log("[AppsFlyer] conversion data to " + callbackObject); }
    public static void trackAppLaunch() { Debug.Log("[AppsFlyer] app launch"); }
    public static void trackEvent(string eventName, string eventValue) { Debug.Log("[AppsFlyer] " + eventName + " " + eventValue); }
    public static void trackRichEvent(string eventName, Dictionary<string, string> eventValues) {
        Debug.Log("[AppsFlyer] " + eventName + " " + string.Join(",", eventValues.Select(kv => kv.Key + "=" + kv.Value)));
    }
}
