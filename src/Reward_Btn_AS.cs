/*
 * Relays the end of a reward ball's animations: one reports Reward_Number to Ctrl, the other hides
 * the ball.
 */
using UnityEngine;

public class Reward_Btn_AS : MonoBehaviour {
    public int Reward_Number;
    public SeasonRewardCtrl Ctrl;

    public void Fin_animacion1() {
        Ctrl.Fin_animacion_explosion(Reward_Number);
    }

    public void Fin_animacion() {
        this.gameObject.SetActive(false);
    }
}
