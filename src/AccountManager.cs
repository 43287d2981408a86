using UnityEngine;

/// <summary>
/// The account panel on Home: the Facebook connect or disconnect button, whichever applies. Linking or
/// unlinking Facebook changes the whole Home screen, which is then reloaded on closing the panel.
/// </summary>
public class AccountManager : MonoBehaviour {
    public GameObject facebookConnectButton;
    public GameObject facebookDisconnectButton;

    bool hadFacebook;

    void Start() {
        hadFacebook = User.HasFacebook();
        UpdateFacebookButtons();
    }

    public void UpdateFacebookButtons() {
        facebookConnectButton.SetActive(!User.HasFacebook());
        facebookDisconnectButton.SetActive(User.HasFacebook());
    }

    public bool ShouldResetHome() {
        return User.HasFacebook() != hadFacebook;
    }
}
