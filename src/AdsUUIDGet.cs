using UnityEngine;

/// <summary>
/// Asks the device for its advertising id at boot and keeps it in adsUUID.
/// </summary>
public static class AdsUUIDGet {
    public static string adsUUID;

    public static void RequestAdsUUID() {
        Application.RequestAdvertisingIdentifierAsync((string advertisingId, bool trackingEnabled, string error) => {
            adsUUID = advertisingId;
        });
    }
}
