/*
 * Button handler that opens the daily rewards overlay and hides the banner.
 */
using UnityEngine;

public class DailyRewardsHomeButton : MonoBehaviour
{
    public void OpenRewardsOverlay()
    {
        DailyRewardOverlayController.instance.gameObject.SetActive(true);
        Banner.instance.OcultarBanner();
    }
}
