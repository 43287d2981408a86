/*
 * Drives the tournament entry popup and exposes itself through a static instance set in Awake. On
 * start it reads the tournament payment product and reward list, then shows one of three views: a
 * lock message with the minimum league and no payment buttons when the player can't enter, a free
 * entry button, or coin and real-money buttons with their prices. Paying with coins registers
 * through ServicesTournament directly, while paying with money goes through Payments, whose
 * callback registers with the purchase response.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PopupOverlay : MonoBehaviour {
    public static PopupOverlay instance;

    public Text realmoneyPriceText;
    public Text coinsPriceText;

    public Text recompensa1;
    public Text recompensa2;
    public Text recompensa3;

    public GameObject btnFree;
    public Button btnCoins;
    public Button btnMoney;

    private PRINOTRAProduct temporalProduct;

    public GameObject lockedBlock;
    public Text lockedMessage;

    private int coinsNecesarios;

    private void Awake() {
        instance = this;
    }

    /// <summary>
    /// Product and rewards are set up before the access check, so reward texts fill in even on the
    /// locked view.
    /// </summary>
    private void Start () {
        ConfigureTemporalProduct();
        ConfigureRewards();

        if(!User.CanAccessTournament()) {
            ConfigureLockedTournamentView();
            return;
        }
        
        if(User.FreeTournament) {
            ConfigureFreeTournamentView();            
        } else {
            ConfigurePayTournamentView();
        }
       
	}

    private void ConfigureLockedTournamentView() {
        // The minimum league number follows the localized lock text directly, with no separator
        // added.
        lockedMessage.text = I18NDictionary.Get("texto_lock") + Config.tournamentMinLeague.ToString();
        lockedBlock.gameObject.SetActive(true);

        btnCoins.gameObject.SetActive(false);
        btnMoney.gameObject.SetActive(false);
    }

    private void ConfigureFreeTournamentView() {
        btnFree.gameObject.SetActive(true);
        btnCoins.gameObject.SetActive(false);
        btnMoney.gameObject.SetActive(false);
    }

    private void ConfigurePayTournamentView() {
        btnFree.gameObject.SetActive(false);
        btnCoins.gameObject.SetActive(true);
        btnMoney.gameObject.SetActive(true);

        realmoneyPriceText.text = temporalProduct.GetLocalizedPrice();
        coinsPriceText.text = Config.tournamentRegisterPrice.ToString();
    }

    private void ConfigureTemporalProduct() {
        Payments payments = Payments.instance;
        temporalProduct = payments.GetTournamentPaymentBundle();
    }

    /// <summary>
    /// Reads exactly the first three rewards, so the list must hold at least three; each line is
    /// quantity, space, name, so quantity 3 and name N give "3 N".
    /// </summary>
    private void ConfigureRewards() {
        List<RewardPRINOTRA> rewards = Tournament.GetRewardList();

        recompensa1.text = rewards[0].GetQuantity() + " " + rewards[0].GetName();
        recompensa2.text = rewards[1].GetQuantity() + " " + rewards[1].GetName();
        recompensa3.text = rewards[2].GetQuantity() + " " + rewards[2].GetName();
    }

    /// <summary>
    /// Registration goes ahead when coins cover the price or the tournament is free, with a spinner
    /// shown during the request; otherwise a not-enough-coins error overlay appears.
    /// </summary>
    public void PagarCoins()
    {
        coinsNecesarios = Config.tournamentRegisterPrice;

        if (User.coins >= coinsNecesarios || User.FreeTournament) {
            UIOverlayManager.CreateTimedSpinner(0f);
            ServicesTournament.GetInstance().Register();
        } else {
            UIOverlayManager.CreateCoinsErrorOverlay(I18NDictionary.Get("error_not_enough_coins"), null);
        }
    }

    public void PagarDinero()
    {
        Payments.instance.BuyProduct(temporalProduct, ProcessFinishProductBought);
    }

    public void CerrarOverlay()
    {
        Destroy(gameObject);
    }


    /// <summary>
    /// Callback for Payments.BuyProduct: registers with the purchase response, then reports the
    /// payment to analytics with the league, or with the legend rank when the league is the top
    /// division.
    /// </summary>
    public void ProcessFinishProductBought(PRINOTRAProduct product, SimpleJSON.JSONNode response)
    {        
        ServicesTournament.GetInstance().RegisterWithPaymentCB(response);        
        if (!DivisionManager.instance.IsMaxDivision(User.league))
        {
            AnalyticsPRINOTRA.Enter_Tournament_Payment(User.league);
        }
        else
        {
            AnalyticsPRINOTRA.Enter_Tournament_Payment(User.legendRank);
        }
    }



}
