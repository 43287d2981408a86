using UnityEngine;

/// <summary>
/// Asks the device for its advertising id at boot, for the log.
/// </summary>
public static class AdsUUIDGet {
    public static void RequestAdsUUID() {
        Application.RequestAdvertisingIdentifierAsync((string advertisingId, bool trackingEnabled, string error) => {
            Debug.Log("Advertising id " + advertisingId);
        });
    }
}
