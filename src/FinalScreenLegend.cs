/*
 * End-of-match screen for legend mode. SetData credits flip coins plus a draw or win bonus and
 * raises the double-coins chance according to the result. After a loss it may offer the
 * double-coins button. It then writes a rank-change message and starts a coroutine that shows the
 * new rank. ShowRanking counts the number from User.previousLegendRank toward the new rank one
 * step per frame.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class FinalScreenLegend : MonoBehaviour {

	public Text victoryText;
	public Text rankingText;
	public Text newRanking;
	public Text rewardCoinsFlips;
	public Text rewardCoinsWin;
	public Text rewardWinText;
	public Text rewardCoinsTotal;
	public GameObject btn_Continuar;
	public GameObject btn_Compuesto;
	public GameObject btn_2XCoins; 


	/// <summary>
	/// Bonus for a draw or win; left unchanged, 0 on a new screen, when the coin limit is already
	/// reached.
	/// </summary>
	int rewardCoins;

	public void SetData(int result ,int flips, int rankVar, bool disconnection)
	{
        DoubleCoin DoubleCoinComponent = DoubleCoin.instance;

		if (User.coinsLimitJustReached) {
			UIOverlayManager.CreatePopuLimiteCoins ();
		}
		int flipCoins = 0;
		if (!User.coinsLimitReached) {
			flipCoins = flips * Config.coinsFlip;
		}
		if (result == 0)//Draw
		{
			victoryText.text = I18NDictionary.Get("game_draw");
			rewardWinText.text = I18NDictionary.Get("game_draw_bonus");
            if (!User.coinsLimitReached)
            {
                rewardCoins = Config.coinsDraw;
            }
            // Losses raise the double-coins chance most (×20 the configured base), draws by ×10
            // and wins by ×2.
            DoubleCoinComponent.AñadirProbabilidad2x(Config.probabilidadDobleCoins * 10);
        }
		else if (result == 1)//Win
		{
			victoryText.text = I18NDictionary.Get("game_victory");
			rewardWinText.text = I18NDictionary.Get("game_win_bonus");
            if (!User.coinsLimitReached)
            {
                rewardCoins = Config.coinsWin;
            }
            DoubleCoinComponent.AñadirProbabilidad2x(Config.probabilidadDobleCoins * 2);
        }
		else //Lost
		{
			victoryText.text = I18NDictionary.Get("game_defeat");
			rewardWinText.text = I18NDictionary.Get("game_defeat");
			rewardCoins = 0;
            DoubleCoinComponent.AñadirProbabilidad2x(Config.probabilidadDobleCoins * 20);

            // Only a loss that earned flip coins can roll for the offer. The continue button's
            // I18N key is changed as well, so relocalizing keeps the noThanks label.
            if (flipCoins > 0 && DoubleCoinComponent.RandomDoubleCoin()) {
					btn_2XCoins.SetActive (true);

					Text text=btn_Continuar.GetComponentInChildren<Text>();
					I18N i18ncomponent = btn_Continuar.GetComponentInChildren<I18N>();
					i18ncomponent.key = "noThanks";
					text.text = I18NDictionary.Get ("noThanks");
				} 
		}

        ActivarBoton(result);

		victoryText.gameObject.SetActive (true);
		rewardCoinsFlips.text = flipCoins.ToString();
		rewardCoinsWin.text = rewardCoins.ToString();
		rewardCoinsTotal.text = (flipCoins+rewardCoins).ToString();
		User.coins += flipCoins+rewardCoins;

		// Example: rankVar 3 gives the rank_0 text, then 3, then the plural rank_2 text; rankVar
		// −1 gives rank_1, then 1, then the singular rank_2_1 text.
		if (rankVar > 0)//Scalate
		{
			rankingText.text = I18NDictionary.Get("game_final_legend_rank_0") + " " + rankVar.ToString();
			if (rankVar == 1)
			{
				rankingText.text = rankingText.text + " " + I18NDictionary.Get("game_final_legend_rank_2_1");
			}
			else
			{
				rankingText.text = rankingText.text + " " + I18NDictionary.Get("game_final_legend_rank_2");
			}
		}
		else if (rankVar < 0)//Descend
		{
			rankingText.text = I18NDictionary.Get("game_final_legend_rank_1") + " " + Mathf.Abs( rankVar).ToString();
			if (Mathf.Abs(rankVar) == 1)
			{
				rankingText.text = rankingText.text + " " + I18NDictionary.Get("game_final_legend_rank_2_1");
			}
			else
			{
				rankingText.text = rankingText.text + " " + I18NDictionary.Get("game_final_legend_rank_2");
			}
		}
		else //No Change
		{
			rankingText.text = I18NDictionary.Get("game_final_legend_rank_3");
		}

		// On disconnection, User.legendRank is written after one second, with no count animation
		// and without activating newRanking.
		if (!disconnection)
		{
			StartCoroutine(ShowRanking(rankVar));
		}
		else
		{
			StartCoroutine(ShowRankingDisconnection());
		}
	}

	IEnumerator ShowRankingDisconnection()
	{
		yield return new WaitForSeconds(1f);
		newRanking.text = User.legendRank.ToString();
	}

	IEnumerator ShowRanking(int rankvar)
	{
		yield return new WaitForSeconds(1f);
		newRanking.gameObject.SetActive(true);

		// The displayed number counts from the previous rank toward the new one.
		int previousRank = User.previousLegendRank;
		// Example: previous rank 100 and rankvar 45 give a target of 145 and a step of 2. The
		// count shows 102, 104 … 144, then 146 overshoots and is clamped to 145.
		int actualrank = previousRank + rankvar;
		int step = 0;

		int rankChange = Mathf.Abs(rankvar);
		// Caps the count at 90 frames: a change of 1000 with step 10 would need 100 frames, so at
		// frame 90 the number jumps straight to the target.
		int maxFrames = 90;
		//Esto es para que las animaciones no sean muy largas en episodios donde se baja o se sube mucho en Legend
		if (rankChange < 30)
		{
			step = 1;
		}
		else if (rankChange >= 30 && rankChange < 120)
		{
			step = 2;
		}
		else if (rankChange >= 120 && rankChange < 250)
		{
			step = 4;
		}
		else if (rankChange >= 250 && rankChange < 500)
		{
			step = 7;
		}
		else
		{
			step = 10;
		}

		// rankvar 0 skips both loops because previousRank already equals the target.
		if (rankvar > 0)//Scalate
		{
			while (actualrank != previousRank)
			{
				yield return new WaitForEndOfFrame();
				previousRank += step;
				maxFrames--;

				if (previousRank > actualrank || maxFrames <= 0)
				{
					previousRank = actualrank;
				}
			}
		}
		else if (rankvar < 0)//Descend
		{
			while (actualrank != previousRank)
			{
				yield return new WaitForEndOfFrame();
				previousRank -= step;
				maxFrames--;

				if (previousRank < actualrank || maxFrames<=0)
				{
					previousRank = actualrank;
				}
			}
		}

        // The rank-change message appears only after the count finishes.
        rankingText.gameObject.SetActive(true);
		newRanking.text = previousRank.ToString();
	}

    public void BackHome()
    {
        NetworkManager.instance.LeaveRoom();
        GameManager.instance.RestartGame();
    }

    private void ActivarBoton(int resultado)
    {
        // A win shows btn_Compuesto; draws and losses show btn_Continuar.
        if (resultado == 1) btn_Compuesto.SetActive(true);
        else btn_Continuar.SetActive(true);
    }

	public void boton_dobleCoins()
	{
		DoubleCoin.instance.Btn_2x ();
	}
}
