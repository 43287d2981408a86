using SimpleJSON;
using UnityEngine;

/// <summary>
/// Server calls on the player's collection.
/// </summary>
public class CollectionServices {
    static CollectionServices instance;

    public static CollectionServices GetInstance() {
        if (instance == null) {
            instance = new CollectionServices();
        }
        return instance;
    }

    /// <summary>
    /// Sells one copy of the card: the server pays for it and says how many copies are left. Then sold runs.
    /// </summary>
    public void DestroyCard(int id, System.Action sold = null) {
        WWWForm form = new WWWForm();
        form.AddField("id", id);
        Services.instance.GetService("Collection", "destroyCard", form, response => DestroyCardCB(response, sold));
    }

    void DestroyCardCB(JSONNode response, System.Action sold) {
        if (!Services.IsCorrectStatus(response["status"].AsInt)) {
            UIOverlayManager.CreateErrorOverlay("Something went horribly wrong. Please try again.", null);
            return;
        }
        User.coins = response["Collection"]["coins"].AsInt;
        User.GetCard(response["Collection"]["id"].AsInt).setCounter(response["Collection"]["quantity"].AsInt);
        if (UserHeaderInfo.instance != null) {
            UserHeaderInfo.instance.UpdateCoins();
        }
        if (albumController.instance != null) {
            albumController.instance.SortLists();
        }
        if (sold != null) {
            sold();
        }
    }
}
