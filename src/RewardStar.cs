/*
 * Shows the star count from the parent SeasonRewardCtrl. Nex moves on to the star level-up screen.
 */
using UnityEngine;
using UnityEngine.UI;

public class RewardStar : MonoBehaviour {

    public Text Text_valor;

    // Use this for initialization
    void Start () {
        Text_valor.text = GetComponentInParent<SeasonRewardCtrl>().cantidadEstrellas.ToString();
    }

    public void Nex() {
        GetComponentInParent<SeasonRewardCtrl>().iniciar_suma_niveles();
    }
}
