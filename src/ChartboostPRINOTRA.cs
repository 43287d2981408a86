/*
 * Static Chartboost calls: a more-apps screen, and an interstitial shown once until
 * ResetInterstitial clears the InterstitialIni pref. DisableAdvertisement stops only the
 * interstitial.
 */
using UnityEngine;

public class ChartboostPRINOTRA : MonoBehaviour {
    private static bool active = true;

    public static void ShowMoreGames()
    {
        ChartboostSDK.Chartboost.showMoreApps(ChartboostSDK.CBLocation.HomeScreen);
    }

    public static void ShowIntersitial()
    {
        if (!active)
            return;

        // The flag lives in PlayerPrefs, so a single show persists across sessions.
        if (PlayerPrefs.GetInt("InterstitialIni") != 1)
        {
            PlayerPrefs.SetInt("InterstitialIni", 1);
            ChartboostSDK.Chartboost.showInterstitial(ChartboostSDK.CBLocation.HomeScreen);
        }
    }

    public static void ResetInterstitial()
    {
        PlayerPrefs.SetInt("InterstitialIni", 0);
    }

    public static void DisableAdvertisement()
    {
        active = false;
    }
}
