/*
 * Sends the daily rewards requests (fetch data, replace one mission, claim the reward) through
 * Services and handles the answers. On a correct status, the fetch and replace callbacks swap in a
 * new DailyRewardsManager built from the response. The reward callback first credits the old
 * batch's coins and player card and then does the same. Whatever the status, every callback then
 * reloads the overlay, refreshes the header and removes the spinner.
 */
using SimpleJSON;
using UnityEngine;

public static class ServicesDailyRewards
{
    static string service = "DailyRewards";
    public static void GetData()
    {
        string customUrl = "getData";
        Services.instance.GetService(service, customUrl, new WWWForm(), GeneralCB);
    }

    public static void Replace(DailyRewardMission mission)
    {
        WWWForm form = new WWWForm();
        form.AddField("id", mission.id.ToString());
        string customUrl = "replace";
        Services.instance.GetService(service, customUrl, form, ReplaceCB);
    }

    public static void ReceiveReward()
    {
        string customUrl = "getReward";
        Services.instance.GetService(service, customUrl, new WWWForm(), RewardCB);
    }

    static void ReplaceCB(JSONNode response)
    {
        GeneralCB(response);
    }

    static void GeneralCB(JSONNode response)
    {
        if (Services.IsCorrectStatus(response["status"].AsInt))
        {
            User.instance.dailyRewardsData = new DailyRewardsManager(response);
        }
        DailyRewardOverlayController.instance.Reload();
        UserHeaderInfo.instance.SetupDailyRewards();
        UIOverlayManager.DestroySpinner();
    }

    static void RewardCB(JSONNode response)
    {
        if (Services.IsCorrectStatus(response["status"].AsInt))
        {
            User user = User.instance;
            // The credit comes from the local data before it is replaced, not from the response.
            int rewardCoins = user.dailyRewardsData.GetTotalRewardCoins();
            User.coins = User.coins + rewardCoins;
            UserHeaderInfo.instance.UpdateCoins();
            int playerReward = user.dailyRewardsData.GetPlayerRewardID();
            // Checks > 0 rather than comparing with EMPTY_PLAYER_ID, so any id that is not
            // positive is skipped.
            if (playerReward > 0)
            {
                user.AddPlayer(playerReward);
            }
            User.instance.dailyRewardsData = new DailyRewardsManager(response);
        } else
        {
            // A failed claim clears the missions, so on Reload the overlay shows the countdown or
            // fetches again.
            User.instance.dailyRewardsData.ClearMisiones();
        }
        
        DailyRewardOverlayController.instance.Reload();
        UserHeaderInfo.instance.SetupDailyRewards();
        UIOverlayManager.DestroySpinner();
    }
}
