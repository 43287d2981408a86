/*
 * Shows the coin amount from the parent SeasonRewardCtrl on Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class RewardCoins : MonoBehaviour {

    public Text Text_valor;

    // Use this for initialization
    void Start () {
        Text_valor.text = GetComponentInParent<SeasonRewardCtrl>().cantidadCoins.ToString();
    }
}
