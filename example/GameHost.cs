// The host's tables: what the Unity player takes from the game's scenes and prefabs, here built on the
// engine stand-in. Each scene adds its root components; the stand-in's wiring fills their serialized
// fields, and the tables set by hand only what the jobs need beyond that.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static class GameHost {

    /// <summary>The scenes of the build, the prefabs that Resources.Load returns and the animation events.</summary>
    public static void Register() {
        Host.Scene("Loading", LoadingScene);
        Host.Scene("Carga", () => Host.Add<ConsejoScript>().consejoObj.SetActive(false));
        Host.Scene("Register", RegisterScene);
        Host.Scene("Home", HomeScene);
        // The scenes of the other screens, reached from Home.
        foreach (string scene in new[] { "Game", "Selection", "Packs", "Collection", "Offer", "Tutorial", "Friends", "Torneo" }) {
            Host.Scene(scene, () => Canvas());
        }

        Host.Prefab("Networking/PhotonManager", () => {
            GameObject photon = new GameObject("PhotonManager", typeof(PhotonManager), typeof(NetworkManager));
            return photon;
        });
        Host.Prefab("UI/Prefabs/OverlayMessage", () => Host.Add<UIOverlayPRINOTRA>().gameObject);
        Host.Prefab("UI/Prefabs/ErrorGlitchOverlay", () => Host.Add<UIOverlayPRINOTRA>().gameObject);
        Host.Prefab("UI/Prefabs/ErrorCoinsOverlay", () => Host.Add<UIOverlayPRINOTRA>().gameObject);
        Host.Prefab("UI/Prefabs/OverlayMessageWithCancel", () => Host.Add<UIOverlayWithCancel>().gameObject);
        Host.Prefab("UI/Prefabs/SpinnerOverlay", () => Host.Add<UIOverlaySpinner>().gameObject);
        Host.Prefab("UI/Prefabs/RateNuevo", () => {
            NewRateWindow rate = Host.Add<NewRateWindow>();
            rate.cuentanos.SetActive(false);
            return rate.gameObject;
        });
        Host.Prefab("UI/Prefabs/Popups/PopupMejorDivision", () => Logos(Host.Add<PopupMejoraDivision>().gameObject));
        Host.Prefab("UI/Prefabs/PopupTorneoUI", () => {
            PopupOverlay popup = Host.Add<PopupOverlay>();
            popup.lockedBlock.SetActive(false);
            return popup.gameObject;
        });
        Host.Prefab("UI/Prefabs/Popups/PopupLimiteCoins", () => Host.Add<UIOverlayPRINOTRA>().gameObject);
        Host.Prefab("UI/Prefabs/Header", () => {
            UserHeaderInfo header = Host.Add<UserHeaderInfo>();
            header.starPrefab = Template("UI/Prefabs/Star");
            header.starVoidPrefab = Template("UI/Prefabs/StarVoid");
            return header.gameObject;
        });
        Host.Prefab("UI/Prefabs/Star", () => Host.Add<Image>("star").gameObject);
        Host.Prefab("UI/Prefabs/StarVoid", () => Host.Add<Image>("starVoid").gameObject);

        // The friends button's clip ends by going to the Friends scene.
        Host.AnimationEvent("Animacion_Amigos", "GoFriends");
    }

    static GameObject Template(string path) {
        return (GameObject)Resources.Load(path);
    }

    static Transform Canvas() {
        return Host.Add<Canvas>("CanvasOverlay").transform;
    }

    /// <summary>
    /// A team logo is laid out from the scene's entries for the crests, which the code reads from the
    /// second one on.
    /// </summary>
    static GameObject Logos(GameObject root) {
        foreach (TeamLogoAdapter logo in root.GetComponentsInChildren<TeamLogoAdapter>(true)) {
            logo.teamLogos = new List<TeamLogoAdapter.TeamSelectorConfirmacionLogoPosition> {
                new TeamLogoAdapter.TeamSelectorConfirmacionLogoPosition(), new TeamLogoAdapter.TeamSelectorConfirmacionLogoPosition { width = 100 }
            };
        }
        return root;
    }

    /// <summary>
    /// The first scene: the managers that live from here on, and Loading, which starts everything.
    /// </summary>
    static void LoadingScene() {
        Services services = Host.Add<Services>();
        services.currentFranchise = Franchises.Borussia;
        services.gameObject.AddComponent<AnalyticsPRINOTRA>();
        Host.Add<PushServiceManager>();
        Host.Add<SoundManager>().gameObject.AddComponent<AudioSource>();
        Host.Add<SoundMenu>();
        Host.Add<Payments>();
        Host.Add<FacebookFacade>();
        Host.Add<DivisionManager>();
        Host.Add<CryptManager>();
        Host.Add<PRINOTRARateMyAppWrapper>();
        Host.Add<FyberPRINOTRA>();
        RarityDontDestroy rarity = Host.Add<RarityDontDestroy>();
        rarity.coloresRareza = new RarityDontDestroy.ColoresCartaRarezas[6];
        rarity.coloresRarezaToken = new Color[6];
        rarity.coloresRarezaTokenShiny = new Color[6];
        rarity.coloresFondoRarezaToken = new Color[6];
        Host.Add<CargaInterescena>();
        Host.Add<Loading>();
    }

    static void RegisterScene() {
        Canvas();
        Register register = Host.Add<Register>();
        register.GuestRegister.SetActive(false);
        register.recuadroSemitransparente.SetActive(false);
        register.botonBack.SetActive(false);
        register.politica.SetActive(false);
        register.NormalRegister.text = "INVITADO";
    }

    static void HomeScene() {
        Host.Add<Banner>();
        Host.Add<FaceLoader>();
        Home home = Host.Add<Home>();
        foreach (GameObject animated in new[] { home.plusImg, home.accButton, home.accountParent, home.homeParent }) {
            animated.AddComponent<Animator>();
        }
        home.animacionAmigos.gameObject.AddComponent<AnimationEvent>();
        home.barraCoinsPrefab = Template("UI/Prefabs/Header");
        home.accountParent.SetActive(false);
        home.popupObject.SetActive(false);
        home.popupFacebook.SetActive(false);
        home.backButton.SetActive(false);
        Logos(home.gameObject);
        // The account panel holds the e-mail opt-in.
        HomeEmailController email = Host.Add<HomeEmailController>();
        email.transform.SetParent(home.accountParent.transform, false);
        email.politica.SetActive(false);
    }
}
