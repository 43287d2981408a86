using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The account panel on Home: the player's name and the Facebook connect or disconnect button,
/// whichever applies. Linking or unlinking Facebook changes the whole Home screen, which is then
/// reloaded on closing the panel.
/// </summary>
public class AccountManager : MonoBehaviour {
    public Text userName;
    public GameObject facebookConnectButton;
    public GameObject facebookDisconnectButton;

    bool hadFacebook, changed;

    void Start() {
        userName.text = User.name;
        hadFacebook = User.HasFacebook();
        UpdateFacebookButtons();
    }

    public void UpdateFacebookButtons() {
        changed |= User.HasFacebook() != hadFacebook;
        facebookConnectButton.SetActive(!User.HasFacebook());
        facebookDisconnectButton.SetActive(User.HasFacebook());
    }

    /// <summary>
    /// The account was linked or unlinked since Home was built, even if it is back as it was.
    /// </summary>
    public bool ShouldResetHome() {
        return changed || User.HasFacebook() != hadFacebook;
    }
}
