/*
 * End-of-match screen for a game against a friend. SetData shows the result text and opens the
 * win, draw or loss panel with both players' divisions. It credits coins for flips only, with no
 * win or draw bonus. BackHome leaves the network room, ends the friend request and returns to the
 * Home scene, and it also runs after a Facebook share finishes.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using VoxelBusters.NativePlugins;
using Facebook.Unity;

public class FinalScreenFriends : AbstractShareMatch
{

    //Screen End Friend
    public Text victoryText;
    public Text rewardCoinsFlips;
    public Text rewardCoinsTotal;
    
    
    public FriendScreenCtrl winMatch;
    public FriendScreenCtrl drawMatch;
    public FriendScreenCtrl loseMatch;
    public GameObject FbShareButton;
    public GameObject FbInviteFriendsButton;

    void Awake() {
        // Even odds between offering share and invite. SetData later turns the share button on for
        // a win and off otherwise, while the invite button keeps this choice.
        if(Random.Range(0,2)==0) FbShareButton.SetActive(true);
        else FbInviteFriendsButton.SetActive(true);
    }
    

    public void SetData(int result ,int flips,int userDivision, int friendDivision, bool disconnection)
    {
		if (User.coinsLimitJustReached) {
			UIOverlayManager.CreatePopuLimiteCoins ();
		}
        int rewardCoins = 0;
        if (!User.coinsLimitReached)
        {
            // Example: 7 flips give 7 × Config.coinsFlip; once the coin limit is reached the
            // reward is 0 and both reward texts show 0.
            rewardCoins = flips * Config.coinsFlip;
        }
        if (result == 0)//Draw
        {
            victoryText.text = I18NDictionary.Get("game_draw");
            DrawMatch(userDivision, friendDivision);
            FbShareButton.SetActive(false);
        }
        else if (result == 1)//Win
        {
            victoryText.text = I18NDictionary.Get("game_victory");
            WinMatch(userDivision, friendDivision);
            FbShareButton.SetActive(true);
        }
        else //Lost
        {
            victoryText.text = I18NDictionary.Get("game_defeat");
            LoseMatch(userDivision, friendDivision, disconnection);
            FbShareButton.SetActive(false);
        }

        victoryText.gameObject.SetActive(true);
        rewardCoinsFlips.text = rewardCoins.ToString();
        rewardCoinsTotal.text = rewardCoins.ToString();
        User.coins += rewardCoins;
    }


    //Winner
    public void WinMatch(int userDiv, int friendDiv)
    {
        winMatch.gameObject.SetActive(true);
        winMatch.Init(userDiv, friendDiv);
    }

    //Loser
    public void LoseMatch(int userDiv, int friendDiv, bool abandoned)
    {
        loseMatch.gameObject.SetActive(true);
        loseMatch.Init(userDiv, friendDiv);
    }


    //Draw
    public void DrawMatch(int userDiv, int friendDiv)
    {
        drawMatch.gameObject.SetActive(true);
        drawMatch.Init(userDiv, friendDiv);
    }

    public void BackHome()
    {
        NetworkManager.instance.LeaveRoom();
        FriendRequestManager.GetInstance().FinishRequest();
        // Pausing Photon's message queue stops incoming network messages from being dispatched
        // while the Home scene loads.
        PhotonNetwork.isMessageQueueRunning = false;
        SceneManager.LoadScene("Home");
    }

    public void FacebookSharing()
    {
        FbShareButton.SetActive(false);
        ShareScreenshotOnFB();
    }

    protected override void FinishedSharing(eShareResult _result)
    {
        // canDestroy is cleared before the base handler runs, and this screen then goes home
        // itself.
        canDestroy = false;
        base.FinishedSharing(_result);
        BackHome();
    }

    public void InviteFriends()
    {
        FacebookFacade.InviteFriends();
    }
}
