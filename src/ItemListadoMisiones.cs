using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One row of the daily missions: its number, what it asks, the progress and the reward. In the
/// replace list an unfinished mission shows the button (wired to DailyRewardOverlayController.ReplaceSlot)
/// that swaps it for another.
/// </summary>
public class ItemListadoMisiones : MonoBehaviour {
    public Text numberText;
    public Text descriptionText;
    public Text progressText;
    public Text rewardText;
    public GameObject completedTick;
    public GameObject replaceButton;

    public void Init(DailyRewardMission mission, int number, bool replaceMode) {
        numberText.text = number.ToString();
        string description = I18NDictionary.Get("daily_mission_" + mission.type);
        descriptionText.text = description == null ? string.Empty : description.Replace("$$$", mission.quantityRequired.ToString());
        progressText.text = Mathf.Min(mission.quantity, mission.quantityRequired) + "/" + mission.quantityRequired;
        rewardText.text = mission.GetRecompensaString();
        completedTick.SetActive(mission.completa);
        replaceButton.SetActive(replaceMode && !mission.completa);
    }
}
