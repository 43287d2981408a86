using UnityEngine;

/// <summary>
/// Asks the player for a store review once per install, through the rate window (UI/Prefabs/RateNuevo).
/// The placement says which moment of the game asked.
/// </summary>
public class PRINOTRARateMyAppWrapper : MonoBehaviour {
    public static PRINOTRARateMyAppWrapper instance;

    const string ASKED_KEY = "review_asked";

    string placement;

    void Awake() {
        instance = this;
        DontDestroyOnLoad(gameObject);
    }

    public void SetPlacement(string newPlacement) {
        placement = newPlacement;
    }

    public bool CanAskForReview() {
        return PlayerPrefs.GetInt(ASKED_KEY) == 0;
    }

    public void AskForReview() {
        if (!CanAskForReview()) {
            return;
        }
        Debug.Log("Review asked at " + placement);
        UIOverlayManager.ValoraApp();
        PlayerPrefs.SetInt(ASKED_KEY, 1);
    }
}
