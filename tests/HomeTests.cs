/*
 * Tests of booting, registration, the Home screen and its account panel, each run through the test
 * host. Header joins the coin text, the division text and the number of children under divStars
 * into one string, so a check can compare them at once. Other tests cover Facebook linking, email
 * input, popups and the Escape key. They also check that support links are printed to the console
 * and that navigation buttons reach their scenes, passing through Carga on the way.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Tests {

    public class HomeTests : GameTest {

        static string Header() {
            UserHeaderInfo header = Live<UserHeaderInfo>();
            // For a new guest this gives "x1000 20 2".
            return header.coins.text + " " + header.divisionText.text + " " + header.divStars.transform.childCount;
        }

        [Fact]
        public void BootGoesToRegisterWithoutAnAccountAndToHomeWithOne() {
            RegisterGuest("Tester");
            int id = User.id;

            Relaunch("Home");

            // The same id after a relaunch shows the account was found at boot rather than created
            // again.
            Assert.Equal(id, User.id);
            Assert.Equal("Tester", Live<AccountManager>().userName.text);
        }

        [Fact]
        public void AGuestNeedsANameOfThreeLettersAndThenReachesHome() {
            Boot("Register");
            Host.Call(() => Live<Register>().EnableGuestRegister());
            // Two letters, one short of the minimum, so registration is refused and the scene
            // stays Register.
            Host.Call(() => Live<Register>().inputUserName.text = "Jo");
            Host.Call(() => Live<Register>().RegisterUser());

            Assert.Equal("The name must have at least 3 letters.", Live<UIOverlayPRINOTRA>().message.text);
            Assert.Equal("Register", Host.ActiveScene);

            Host.Call(() => Live<UIOverlayPRINOTRA>().Close());
            Host.Call(() => Live<Register>().inputUserName.text = "Tester");
            Host.Call(() => Live<Register>().RegisterUser());
            RunUntilScene("Home");

            Assert.Equal("Tester", Live<AccountManager>().userName.text);
            Assert.Equal("x1000 20 2", Header());
            // No spinner may be left once Home is reached.
            Assert.Null(Live<UIOverlaySpinner>());
        }

        [Fact]
        public void FacebookRegistrationExplainsFirstAndLogsInOnTheSecondPress() {
            Boot("Register");
            Host.Call(() => Live<Register>().RegisterUserFB());

            // After the first press the normal-register button reads "Aceptar" and a translucent
            // box covers the screen, but no login has happened yet.
            Assert.Equal("Aceptar", Live<Register>().NormalRegister.text);
            Assert.True(Live<Register>().recuadroSemitransparente.activeSelf);
            Assert.False(FacebookFacade.IsLoggedIn());

            Host.Call(() => Live<Register>().RegisterUserFB());
            RunUntilScene("Home");

            Assert.Equal("Alex Local", User.name);
            Assert.Equal(FacebookFacade.userFBId, User.idFB);
            Assert.True(FacebookFacade.IsCorrectFacebookUser());
            Assert.True(Live<AccountManager>().facebookDisconnectButton.activeSelf);
        }

        [Fact]
        public void HomeShowsTheProfileAndEscapeClosesTheInnermostLayer() {
            RegisterGuest("Tester");
            Home home = Live<Home>();

            // The label is a fixed prefix, a colon and the user's id.
            Assert.Equal("1.03.503:" + User.id, home.UserID.text);
            // One popup a visit: first the Facebook notice, then the pending pack.
            Assert.True(home.popupFacebook.activeSelf);
            Assert.False(home.popupObject.activeSelf);
            Relaunch("Home");
            home = Live<Home>();
            Assert.False(home.popupFacebook.activeSelf);
            Assert.Equal("You have packs waiting to be opened!", home.popupText.text);

            Host.Call(() => home.OpenAccount());
            // The panel is given 1.5 s to open before it is checked.
            Host.Run(1.5f);
            Assert.True(home.accountParent.activeSelf);
            // With the account panel open, Escape closes only the panel and asks nothing.
            Host.PressKey(KeyCode.Escape);
            Host.Run(1.5f);
            Assert.False(home.accountParent.activeSelf);
            Assert.Null(Live<UIOverlayWithCancel>());

            // With nothing left open, Escape asks whether to quit. A further Escape must not stack
            // a second dialog, which Assert.Single checks.
            Host.PressKey(KeyCode.Escape);
            Host.Step();
            Assert.Equal("Do you want to close the game?", Live<UIOverlayWithCancel>().message.text);
            Assert.Equal("Yes", Live<UIOverlayWithCancel>().acceptText.text);
            Host.PressKey(KeyCode.Escape);
            Host.Step();
            Assert.Single(Host.All<UIOverlayWithCancel>());
        }

        [Fact]
        public void TheAccountPanelLinksAndUnlinksFacebookAndTakesAValidEmail() {
            RegisterGuest("Tester");
            Home home = Live<Home>();
            Host.Call(() => home.OpenAccount());
            Host.Run(1.5f);

            // The same button links Facebook the first time and unlinks it the second time, which
            // also logs out.
            Host.Call(() => home.FacebookButton());
            Host.Run(0.5f);
            Assert.True(User.HasFacebook());
            Assert.True(Live<AccountManager>().facebookDisconnectButton.activeSelf);

            Host.Call(() => home.FacebookButton());
            Host.Run(0.5f);
            Assert.False(User.HasFacebook());
            Assert.False(FacebookFacade.IsLoggedIn());
            Assert.True(Live<AccountManager>().facebookConnectButton.activeSelf);

            HomeEmailController email = Live<HomeEmailController>();
            Host.Call(() => email.inEmail.text = "not an address");
            Host.Call(() => email.OnEnviar());
            Assert.Equal("Wrong Email, please try again", Live<UIOverlayPRINOTRA>().message.text);
            Host.Call(() => email.inEmail.text = "player@example.com");
            Host.Call(() => email.OnEnviar());
            // A valid address hides the email input; an invalid one leaves it open with an error
            // message.
            Assert.False(email.gameObject.activeSelf);

            // Closing the panel after a change of account reloads Home, which reads the profile again.
            Host.Call(() => home.CloseAccount());
            // The loop waits at most 100 steps for Home to be replaced, so a reload that never
            // comes fails at NotSame instead of hanging.
            for (int i = 0; i < 100 && Live<Home>() == home; i++) Host.Step();
            Assert.NotSame(home, Live<Home>());
            Assert.True(Live<AccountManager>().facebookConnectButton.activeSelf);
            Relaunch("Home");
            Assert.False(User.HasFacebook());
        }

        [Fact]
        public void SupportAndWebLinksOpenTheirPages() {
            RegisterGuest("Tester");
            // Spanish is chosen so the support link carries the es path.
            PlayerPrefs.SetString("Language", "Spanish");
            StringWriter output = new StringWriter();
            TextWriter console = Console.Out;
            // The links are read from the console. The finally block puts Console.Out back even if
            // a call throws, so later tests still write to the real console.
            Console.SetOut(output);
            try {
                Host.Call(() => Live<Home>().GoToSupport());
                Host.Call(() => Live<Home>().GoToWebPRINOTRA());
            } finally {
                Console.SetOut(console);
            }

            Assert.Contains("[OpenURL] https://support.studio.example/hc/es/requests/new", output.ToString());
            Assert.Contains("[OpenURL] http://www.studio.example/", output.ToString());
        }

        [Fact]
        public void EachNavigationButtonGoesThroughCargaToItsScene() {
            RegisterGuest("Tester");
            // Each entry pairs the scene expected with the Home button that should lead to it.
            var buttons = new (string scene, Action<Home> press)[] {
                ("Game", h => h.LoadGame()), ("Selection", h => h.LoadSelection()), ("Packs", h => h.LoadPacks()),
                ("Collection", h => h.LoadCollection()), ("Offer", h => h.LoadOffer()), ("Tutorial", h => h.LoadTutorial()),
                ("Friends", h => h.LoadFriends())
            };
            foreach (var button in buttons) {
                Host.Call(() => button.press(Live<Home>()));
                bool throughCarga = false;
                // Up to 300 steps are allowed to reach the scene, noting whether Carga was passed
                // through on the way.
                for (int i = 0; i < 300 && Host.ActiveScene != button.scene; i++) {
                    Host.Step();
                    throughCarga |= Host.ActiveScene == "Carga";
                }
                Assert.Equal(button.scene, Host.ActiveScene);
                // Friends is the one scene reached without Carga.
                Assert.True(throughCarga || button.scene == "Friends");
                // Home is loaded directly so the next button starts from the same screen.
                Host.Call(() => SceneManager.LoadScene("Home"));
                RunUntilScene("Home");
            }

            // A new player cannot enter tournaments yet: the tournament button shows why.
            Host.Call(() => Live<Home>().LoadTorneo());
            Host.Run(0.5f);
            Assert.Equal("Tournaments unlock at division 15", Live<PopupOverlay>().lockedMessage.text);
        }
    }
}
