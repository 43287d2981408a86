/*
 * Styles one reward slot: fills in quantity and name, marks a win by hiding background and padlock
 * and tinting the border green, marks a loss with a tick, and starts the padlock animation through
 * its "active" flag.
 */
using UnityEngine;
using UnityEngine.UI;

public class RewardUIController: MonoBehaviour {
    public Text textField;
    public Image border;
    public Image background;
    public Animator padlock;
    public GameObject tickLoser;

    public void SetReward(RewardPRINOTRA reward) {
        textField.text = reward.GetQuantity() + " " + reward.GetName();
    }

    public void SetAsWon() {
        background.gameObject.SetActive(false);
        border.color = new Color(0.059f, 0.812f, 0.553f);
        padlock.gameObject.SetActive(false);
    }

    public void SetAsLost() {
        tickLoser.SetActive(true);
    }

    public void ActivatePadlockAnimation() {
        padlock.SetBool("active", true);
    }
}
