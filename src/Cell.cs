using UnityEngine;

/// <summary>
/// One square of the board. Rows grow upwards and columns to the right, as BotAI reads them.
/// </summary>
public class Cell : MonoBehaviour {
    public int row;
    public int column;
    public GameObject selectedHighlight;

    PlayerToken token;

    /// <summary>
    /// The token on this cell, null while it is empty.
    /// </summary>
    public PlayerToken getPlayerToken() {
        return token;
    }

    public void SetPlayerToken(PlayerToken newToken) {
        token = newToken;
    }

    public void SetSelected() {
        selectedHighlight.SetActive(true);
    }

    public void SetUnselected() {
        selectedHighlight.SetActive(false);
    }
}
