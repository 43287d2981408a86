/*
 * A star slot in the level-up row that mirrors its lit flag into the Animator bool isOn.
 */
using UnityEngine;

public class LevelUpRewardStart : MonoBehaviour {

    public LevelUpReward padre;
    private bool isOn;

    public bool EstateStar {
        get { return isOn; }
    }

    public void TurnOn()
    {
        isOn = true;
        GetComponent<Animator>().SetBool("isOn", true);
    }

    public void TurnOff() {
        isOn = false;
        GetComponent<Animator>().SetBool("isOn", false);
    }

    public void finalizada_animacion() {
        // Rolls the division over first, so the next flight targets a valid slot index.
        padre.comprovarSiSeCambiaDeDivision();
        padre.EstrellaMovilOnEnable();
    }
}
