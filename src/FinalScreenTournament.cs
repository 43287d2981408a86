/*
 * Shows the end screen for a tournament match. SetData pays only flip coins, none once the coin
 * limit is reached. It sets the result title, picks a message that differs for a win in the final
 * round, and turns on the matching result panel. Losses that earned flip coins offer coin
 * doubling, and draws offer replay or continue. The buttons then leave the room and restart, or
 * start another tournament match; gm is assigned in SetData for BackTorneo to use later.
 */
using UnityEngine;
using UnityEngine.UI;

public class FinalScreenTournament : MonoBehaviour
{
    public Text victoryText;
    public Text rewardCoinsFlips;
    public Text rewardCoinsTotal;
    public Text message;

    public GameObject winMatch;
    public GameObject drawMatch;
    public GameObject loseMatch;

    public GameObject btnContinue;
    public GameObject btnVolveraJugar;
    public GameObject btn2xCoins;

    private GameManager gm = null;

    public void SetData(int result, int flips, TournamentRound round, bool disconnection)
    {
        gm = GameManager.instance;

        if (User.coinsLimitJustReached)
        {
            UIOverlayManager.CreatePopuLimiteCoins();
        }

        int rewardCoinsFlips = 0;
        if (!User.coinsLimitReached)
        {
            rewardCoinsFlips = flips * Config.coinsFlip;
        }
        if (result == 0)
        {
            victoryText.text = I18NDictionary.Get("game_draw");
            message.text = I18NDictionary.Get("end_match_mns_torneo_draw");
            this.DrawMatch();
        }
        else if (result == 1)
        {
            victoryText.text = I18NDictionary.Get("game_victory");
            if (round == TournamentRound.final)
            {
                message.text = I18NDictionary.Get("end_match_mns_torneo_win_2");
            }
            else
            {
                message.text = I18NDictionary.Get("end_match_mns_torneo_win");
            }
            WinMatch();
        }
        else
        {
            victoryText.text = I18NDictionary.Get("game_defeat");
            message.text = I18NDictionary.Get("end_match_mns_torneo_defeat");
            LoseMatch(flips);
        }

        victoryText.gameObject.SetActive(true);
        this.rewardCoinsFlips.text = rewardCoinsFlips.ToString();
        // Tournaments pay no result bonus, so the total equals the flip coins.
        this.rewardCoinsTotal.text = rewardCoinsFlips.ToString();
        User.coins += rewardCoinsFlips;
    }

    public void WinMatch()
    {
        winMatch.SetActive(true);
    }

    /// <summary>
    /// Unlike the normal screen, no random roll gates the doubling offer here.
    /// </summary>
    public void LoseMatch(int flips)
    {
        loseMatch.SetActive(true);
        // Matches the pay rule in SetData: past the coin limit no flip coins were paid to double.
        if (flips * Config.coinsFlip > 0 && !User.coinsLimitReached)
        {
            this.ShowButton2xCoins();
        }
    }

    public void DrawMatch()
    {
        drawMatch.SetActive(true);
        // A draw shows both the replay and the continue buttons.
        btnVolveraJugar.SetActive(true);
        btnContinue.SetActive(true);
    }

    /// <summary>
    /// Relies on gm having been set by SetData.
    /// </summary>
    public void BackTorneo()
    {
        NetworkManager.instance.LeaveRoom();
        gm.RestartGame();
    }

    public void PlayMatch()
    {
        PhotonManager photonManager = PhotonManager.instance;
        photonManager.StartTournamentMatch();
    }

    private void ShowButton2xCoins()
    {
        btn2xCoins.SetActive(true);
        // Setting the I18N key as well as the text keeps the relabelled continue button showing
        // the string for the new key.
        Text txt = btnContinue.GetComponentInChildren<Text>();
        I18N i18N = btnContinue.GetComponentInChildren<I18N>();
        i18N.key = "noThanks";
        txt.text = I18NDictionary.Get("noThanks");
    }

    public void boton_dobleCoins()
    {
        DoubleCoin.instance.Btn_2x();
    }
}
