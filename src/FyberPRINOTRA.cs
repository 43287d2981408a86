/*
 * Wraps Google Mobile Ads rewarded video in a singleton that survives scene loads. Start
 * initializes the SDK with the franchise's id and preloads a video, RequestVideo loads another,
 * and ShowVideo plays it with a callback. DoubleCoinsCallback reports the match's coin reward as
 * seen and logs it to analytics.
 */
using UnityEngine;
using GoogleMobileAds.Api;

public class FyberPRINOTRA : MonoBehaviour
 {
	public static FyberPRINOTRA instance;
	System.Action callback;

	private RewardBasedVideoAd rewardBasedVideo;

	void Start()
	{
		// Kept across scene loads; instance is assigned only here, in Start.
		DontDestroyOnLoad (transform.gameObject);
		FyberPRINOTRA.instance = this;
        MobileAds.Initialize(getAppID());
		rewardBasedVideo = RewardBasedVideoAd.Instance;
		// Create an empty ad request.
		RequestVideo(true);

	}

	public  static void DoubleCoinsCallback()
	{
		var gameManager = GameManager.instance;
		// The reward is the local player's score times Config.coinsFlip, e.g. 7 × 2 = 14.
		int COINS = gameManager.userPlayer.score * Config.coinsFlip;
		Services.instance.SendVideoSeen(COINS);
        // Players with a league above 0 are logged with it, the rest with their legend rank.
        if (User.league>0) {
            AnalyticsPRINOTRA.Event_Coins_Won_double_finish_game(COINS,User.league);
        } else {
            AnalyticsPRINOTRA.Event_Coins_Won_double_finish_game(COINS,User.legendRank);
        }
	}
	
	public void RequestVideo(bool showToast = true)
	{
		this.rewardBasedVideo = RewardBasedVideoAd.Instance;
		AdRequest request = new AdRequest.Builder()
				.Build();
        rewardBasedVideo.LoadAd (request, getAppID ());
	}   

	public void ShowVideo(System.Action cb)
	{
		// The callback is handed to Show, and the field is cleared right after.
		this.callback = cb;
		rewardBasedVideo.Show(callback);
		callback = null;
	}

    private string getAppID(){
        // One ad id per franchise, with a default id for any other.
        if (Services.instance.currentFranchise == Franchises.Borussia) {
            return "YOUR_ADMOB_AD_UNIT_ID_1";
        } else if (Services.instance.currentFranchise == Franchises.Psg) {
            return "YOUR_ADMOB_AD_UNIT_ID_2";
        } else if (Services.instance.currentFranchise == Franchises.Oporto) {
            return "YOUR_ADMOB_AD_UNIT_ID_3";
        } else if (Services.instance.currentFranchise == Franchises.Schalke04) {
            return "YOUR_ADMOB_AD_UNIT_ID_4";
        } else if (Services.instance.currentFranchise == Franchises.AtleticoDeMadrid) {
            return "";
        } else if (Services.instance.currentFranchise == Franchises.Chelsea) {
            return "YOUR_ADMOB_AD_UNIT_ID_5";
        } else if (Services.instance.currentFranchise == Franchises.Napoles) {
            return "YOUR_ADMOB_AD_UNIT_ID_6";
        } else if (Services.instance.currentFranchise == Franchises.Barcelona) {
            return "YOUR_ADMOB_AD_UNIT_ID_7";
        } else if (Services.instance.currentFranchise == Franchises.Benfica) {
            return "YOUR_ADMOB_AD_UNIT_ID_8";
        } else {
            return "YOUR_ADMOB_AD_UNIT_ID_DEFAULT";
        }
    }

}
