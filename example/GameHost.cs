// The host's tables: what the Unity player takes from the game's scenes and prefabs, here built on the
// engine stand-in. Each scene adds its root components; the stand-in's wiring fills their serialized
// fields, and the tables set by hand only what the jobs need beyond that.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static class GameHost {
    // A token's faces, by the names its texture controller looks for; slot 2 is the face background.
    static readonly string[] tokenFaceMaterials = { "Rareza", "Lado Azul", "FondoCara", "N_inferior", "N_Izquierda", "N_Derecha", "N_Superior", "Cara" };

    /// <summary>The scenes of the build, the prefabs that Resources.Load returns and the animation events.</summary>
    public static void Register() {
        Host.Scene("Loading", LoadingScene);
        Host.Scene("Carga", () => Host.Add<ConsejoScript>().consejoObj.SetActive(false));
        Host.Scene("Register", RegisterScene);
        Host.Scene("Home", HomeScene);
        Host.Scene("Game", GameScene);
        // The scenes of the other screens, reached from Home.
        Host.Scene("Tutorial", TutorialScene);
        Host.Scene("Packs", PacksScene);
        // The album with the line-up: the line-up screen, and the collection that shows it too and sells repeated cards.
        Host.Scene("Selection", () => AlbumScene(false));
        Host.Scene("Collection", () => AlbumScene(true));
        Host.Scene("Offer", OfferScene);
        Host.Scene("Friends", FriendsScene);
        Host.Scene("Torneo", TorneoScene);

        Host.Prefab("Networking/PhotonManager", () => new GameObject("PhotonManager", typeof(PhotonManager), typeof(NetworkManager)));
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
            popup.btnFree.SetActive(false);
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

        Host.Prefab("Game/Card", () => {
            CardUI card = Host.Add<CardUI>("Card");
            card.gameObject.AddComponent<UnityEngine.EventSystems.EventTrigger>();
            foreach (GameObject off in new[] { card.lockedCover, card.shinyEffect, card.glow, card.skillGlow, card.sellButton }) off.SetActive(false);
            return card.gameObject;
        });
        Host.Prefab("Game/Token", () => {
            PlayerToken token = Host.Add<PlayerToken>("Token");
            Materials(token._TextureGenerator.gameObject, tokenFaceMaterials);
            token._TextureGenerator.gameObject.AddComponent<OrbAnimator>();
            token.childObj.AddComponent<Animator>();
            token.cardPrefab = Template("Game/Card").GetComponent<CardUI>();
            // The owner is the player who plays the token, set when it is played.
            Object.DestroyImmediate(token.owner.gameObject);
            foreach (GameObject glow in new[] { token.playerGlow, token.enemyGlow, token.protectedGlow, token.rarityGlow }) glow.SetActive(false);
            return token.gameObject;
        });
        Host.Prefab("Game/TokenFace", () => {
            TokenTextureController face = Host.Add<TokenTextureController>("TokenFace");
            face.gameObject.AddComponent<Animator>();
            face.gameObject.AddComponent<OrbAnimator>();
            Materials(face.gameObject, tokenFaceMaterials);
            return face.gameObject;
        });
        Host.Prefab("UI/Prefabs/Amigo", () => {
            Amigo friend = Host.Add<Amigo>("Amigo");
            friend.gameObject.AddComponent<CanvasGroup>();
            friend.cancelar.SetActive(false);
            return friend.gameObject;
        });
        Host.Prefab("UI/Prefabs/OverlayHasSidoRetado", () => Host.Add<UIOverlayHasSidoRetado>().gameObject);
        Host.Prefab("UI/Prefabs/OverlayScreenshotFichas", () => {
            FichasScreenshoot shot = Host.Add<FichasScreenshoot>();
            for (int i = 0; i < 5; i++) shot.fichas.Add(Object.Instantiate(Template("Game/TokenFace"), shot.transform).GetComponent<TokenTextureController>());
            return Logos(shot.gameObject);
        });
        Host.Prefab("UI/Prefabs/FinalGame/FinalScreenTournament", () => {
            FinalScreenTournament screen = Host.Add<FinalScreenTournament>();
            foreach (GameObject off in new[] { screen.winMatch, screen.drawMatch, screen.loseMatch, screen.btnVolveraJugar, screen.btn2xCoins }) off.SetActive(false);
            Host.Add<Text>(screen.btnContinue).gameObject.AddComponent<I18N>().key = "bt_continue";
            return screen.gameObject;
        });
        Host.Prefab("UI/Prefabs/SeasonReward", SeasonReward);
        Host.Prefab("UI/Prefabs/Season/Coins", () => Host.Add<RewardCoins>("RewardCoins").gameObject.AddComponent<Animator>().gameObject);
        Host.Prefab("UI/Prefabs/Season/Stars", () => Host.Add<RewardStar>("RewardStar").gameObject.AddComponent<Animator>().gameObject);
        Host.Prefab("UI/Prefabs/Season/Card", () => {
            RewardCard card = Host.Add<RewardCard>("RewardCard");
            card.cardPrefab = Template("Game/Card").GetComponent<CardUI>();
            return card.gameObject.AddComponent<Animator>().gameObject;
        });
        Host.Prefab("UI/Prefabs/OfferItem", () => OfferItemKinds(Host.Add<OfferItemController>("OfferItem")).gameObject);
        Host.Prefab("Game/Coin", () => {
            CtrlMoneda coin = Host.Add<CtrlMoneda>("Coin");
            coin.gameObject.AddComponent<Animator>();
            Materials(coin.rend, "Cara", "Cruz");
            Materials(coin.anillo, "InteriorGrandeA", "InteriorGrandeB");
            Materials(coin.chapaEscudos, "LogoA", "LogoB", "InteriorChicoA", "InteriorChicoB");
            coin.teamLogos.Add(new CtrlMoneda.ConfirmacionLogoPositionMoneda());
            return coin.gameObject;
        });
        Host.Prefab("UI/Prefabs/FinalGame/FinalScreenFriends", () => {
            FinalScreenFriends screen = Host.Add<FinalScreenFriends>();
            foreach (Component off in new Component[] { screen.winMatch, screen.drawMatch, screen.loseMatch, screen.victoryText })
                off.gameObject.SetActive(false);
            screen.FbShareButton.SetActive(false);
            screen.FbInviteFriendsButton.SetActive(false);
            return screen.gameObject;
        });
        Host.Prefab("UI/Prefabs/OverlaySellCard", () => {
            UIOverlaySellCard sale = Host.Add<UIOverlaySellCard>();
            sale.cardUIPrefab = Template("Game/Card").GetComponent<CardUI>();
            return sale.gameObject;
        });
        Host.Prefab("UI/Prefabs/OverlaySellRepeat", () => Host.Add<UIOverlaySellRepeat>().gameObject);
        Host.Prefab("UI/Prefabs/Congratulations", () => Host.Add<FinalScreenCongratulations>().gameObject);
        Host.Prefab("UI/Prefabs/FinalGame/FinalScreenNormal", () => {
            FinalScreenNormal screen = Host.Add<FinalScreenNormal>();
            foreach (string star in new[] { "fullStar", "emptyStar", "winStar", "loseStar" })
                typeof(FinalScreenNormal).GetField(star + "Prefab").SetValue(screen, Template("UI/Prefabs/StarVoid"));
            foreach (GameObject off in new[] { screen.btn_Compuesto, screen.btn_2XCoins }) off.SetActive(false);
            Host.Add<Text>(screen.btn_Continuar).gameObject.AddComponent<I18N>().key = "bt_continue";
            return screen.gameObject;
        });
        // The legend division's end screen: the place in its ranking shows once counted.
        Host.Prefab("UI/Prefabs/FinalGame/FinalScreenLegend", () => {
            FinalScreenLegend screen = Host.Add<FinalScreenLegend>();
            foreach (GameObject off in new[] { screen.btn_Compuesto, screen.btn_2XCoins, screen.rankingText.gameObject, screen.newRanking.gameObject }) off.SetActive(false);
            Host.Add<Text>(screen.btn_Continuar).gameObject.AddComponent<I18N>().key = "bt_continue";
            return screen.gameObject;
        });

        Host.Prefab("Tutorial/WelcomeLineUpTutorial", () => Host.Add<WelcomeLineUpMessage>().gameObject);

        // The coin spins, shows who begins (its Animator's IsLila: 1 the player, -1 the rival) and goes before the match starts.
        foreach (int side in new[] { 1, -1 }) {
            Host.AnimationEvent("IsLila=" + side, "ActivarSonido", 0.5f);
            Host.AnimationEvent("IsLila=" + side, side == 1 ? "EmpiezaJugador" : "EmpiezaRival", 4f);
            Host.AnimationEvent("IsLila=" + side, "Eliminar_moneda", 6f);
        }
        // A reward ball of the season screen bursts and gives what it holds.
        Host.AnimationEvent("Explosión_pelota", "Fin_animacion1", 0.5f);
        // The star reward shows its stars and opens the star count; each star lit there hands on to the next.
        Host.AnimationEvent("estaranimation", "Nex", 1f);
        Host.AnimationEvent("isOn", "finalizada_animacion", 0.5f);

        // The tournament's welcome clip deals the sixteen cards of its line-up, then goes.
        for (int slot = 0; slot < 16; slot++) Host.AnimationEvent("TournamentWelcome", "CreateLineUp", 0.1f * (slot + 1), slot);
        Host.AnimationEvent("TournamentWelcome", "DestroyWelcome", 2f);
        // The tournament's medal turns, then the end overlay shows the reward.
        Host.AnimationEvent("MedallaAlfa", "CambiarEscena", 1f);
        // A quick-chat message's clip hides it as it ends.
        Host.ClipHidesItsObject("ChatMessage", 3f);

        // The friends button's clip ends by going to the Friends scene.
        Host.AnimationEvent("Animacion_Amigos", "GoFriends");
        // The doors of the shop open on the pack: its cards slide out and the reveal takes the screen.
        foreach (string doors in new[] { "DoorOpen", "OpenPack" }) {
            Host.AnimationEvent(doors, "InitSlideTokenEffect", 0.5f);
            Host.AnimationEvent(doors, "OscurecerFondo", 1f);
            Host.AnimationEvent(doors, "acabarAnimación", 1.5f);
        }
    }

    static GameObject Template(string path) {
        return (GameObject)Resources.Load(path);
    }

    /// <summary>A renderer with materials of these names, as the models of the game's art carry.</summary>
    static void Materials(GameObject holder, params string[] names) {
        Renderer renderer = holder.GetComponent<Renderer>() ?? holder.AddComponent<MeshRenderer>();
        renderer.sharedMaterials = System.Array.ConvertAll(names, n => new Material((Shader)null) { name = n });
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
        for (int i = 0; i < rarity.coloresRareza.Length; i++) {
            rarity.coloresRareza[i].efectoShiny = new Material((Shader)null) { name = "efectoShiny" };
            rarity.coloresRareza[i].efectoShinyStats = new Material((Shader)null) { name = "efectoShinyStats" };
        }
        rarity.coloresRarezaToken = new Color[6];
        rarity.coloresRarezaTokenShiny = new Color[6];
        rarity.coloresFondoRarezaToken = new Color[6];
        Host.Add<CargaInterescena>();
        Host.Add<Loading>();
    }

    /// <summary>
    /// A match: the two players, the game manager with its board, hand, timers, header, VS splash and
    /// the coin, and the options panel.
    /// </summary>
    static void GameScene() {
        Transform canvas = Canvas();
        HeaderInfoManager header = Host.Add<HeaderInfoManager>();
        UserPlayer user = new GameObject("UserPlayer").AddComponent<UserPlayer>();
        RemotePlayer remote = new GameObject("RemotePlayer").AddComponent<RemotePlayer>();
        Match(Host.Add<GameManager>(), header, user, remote, canvas);
        QuickChat();
    }

    /// <summary>
    /// The quick chat: a menu of emoji and texts for each of the two sets the game chooses between, and where the
    /// sent and the received ones show.
    /// </summary>
    static void QuickChat() {
        EmojiMenuController chat = Host.Add<EmojiMenuController>();
        foreach (GameObject menu in new[] { chat.EmojiMenu, chat.EmojiMenuBVB }) {
            for (int i = 1; i <= 11; i++) {
                EmojiButton button = Host.Add<EmojiButton>("Emoji" + i);
                button.emoji = (EmojiMenuController.Emojis)i;
                button.transform.SetParent(menu.transform, false);
            }
            menu.SetActive(false);
        }
        chat.SentEmojis = Emojis(chat.SentEmojisParent);
        chat.SentEmojisBVB = Emojis(chat.SentEmojisParentBVB);
        chat.ReceivedEmojis = Emojis(chat.ReceivedEmojisParent);
        chat.ReceivedEmojisBVB = Emojis(chat.ReceivedEmojisParentBVB);
        foreach (GameObject text in new[] { chat.SentText, chat.ReceivedText }) {
            Host.Add<Text>("text").transform.SetParent(text.transform, false);
            text.SetActive(false);
        }
        // Their clip shows a sent or received emoji or text for a few seconds.
        foreach (GameObject shown in new[] { chat.SentEmojisParent, chat.SentEmojisParentBVB, chat.SentText, chat.ReceivedEmojisParent, chat.ReceivedEmojisParentBVB, chat.ReceivedText })
            shown.AddComponent<Animator>().defaultState = "ChatMessage";
        chat.TextHolaOptions = new[] { "chat_hello" };
        chat.TextBienJugadoOptions = new[] { "chat_well_played" };
        chat.TextGraciasOptions = new[] { "chat_thanks" };
        chat.TextAmenazaOptions = new[] { "chat_threat" };
        chat.TextUpsOptions = new[] { "chat_oops" };
        chat.TextAdiosOptions = new[] { "chat_bye" };
    }

    /// <summary>The five emoji of a set, under its parent, hidden until one is shown.</summary>
    static GameObject[] Emojis(GameObject parent) {
        GameObject[] emojis = new GameObject[5];
        for (int i = 0; i < emojis.Length; i++) {
            emojis[i] = new GameObject(((EmojiMenuController.Emojis)(i + 1)).ToString());
            emojis[i].transform.SetParent(parent.transform, false);
        }
        parent.SetActive(false);
        return emojis;
    }

    /// <summary>
    /// The tutorial match: the same match on the tutorial's board and hand, with its steps in order.
    /// </summary>
    static void TutorialScene() {
        Transform canvas = Canvas();
        HeaderInfoManager header = Host.Add<HeaderInfoManager>();
        TutorialBoardManager board = new GameObject("board").AddComponent<TutorialBoardManager>();
        UserPlayer user = new GameObject("UserPlayer").AddComponent<UserPlayer>();
        user.hand = new GameObject("hand").AddComponent<TutorialHandManager>();
        user.hand.transform.SetParent(user.transform, false);
        RemotePlayer remote = new GameObject("RemotePlayer").AddComponent<RemotePlayer>();
        TutorialSequenceManager steps = new GameObject("TutorialSequenceManager").AddComponent<TutorialSequenceManager>();
        steps.sequences = new SequenceBase[] {
            new GameObject("WelcomeSequence").AddComponent<WelcomeSequence>(), new GameObject("HandSequence").AddComponent<HandSequence>(),
            new GameObject("DrawSequence").AddComponent<DrawSequence>(), new GameObject("DragDropSequence").AddComponent<DragDropSequence>(),
            new GameObject("FlipSequence").AddComponent<FlipSequence>(), new GameObject("BotSecondPlaySequence").AddComponent<BotSecondPlaySequence>()
        };
        TutorialGameManager game = Host.Add<TutorialGameManager>();
        Host.Wire(board);
        Host.Wire(user.hand);
        foreach (SequenceBase step in steps.sequences) {
            Host.Wire(step);
            // Each step's overlays and hints are hidden until the step shows them.
            foreach (System.Reflection.FieldInfo f in step.GetType().GetFields())
                if (f.FieldType == typeof(GameObject)) ((GameObject)f.GetValue(step)).SetActive(false);
        }
        ((FlipSequence)steps.sequences[4]).handSpriteObject.AddComponent<Animator>();
        Match(game, header, user, remote, canvas);
    }

    static void Match(GameManager game, HeaderInfoManager header, UserPlayer user, RemotePlayer remote, Transform canvas) {
        Host.Add<DoubleCoin>(game.gameObject).btnDoubleCoin.SetActive(false);
        Host.Wire(user);
        Host.Wire(remote);
        game.canvasOverlay = canvas;
        game.moneda_Pref = Template("Game/Coin").GetComponent<CtrlMoneda>();
        game.congratulationsPrefab = Template("UI/Prefabs/Congratulations");
        game.board.tokenPrefab = Template("Game/Token").GetComponent<PlayerToken>();
        remote.cardPrefab = Template("Game/Card");
        user.hand.cardPrefab = Template("Game/Card").GetComponent<CardUI>();
        user.hand.handPositions = new RectTransform[5];
        for (int i = 0; i < 5; i++) {
            user.hand.handPositions[i] = (RectTransform)new GameObject("slot" + i).transform;
            user.hand.handPositions[i].SetParent(user.hand.transform, false);
        }
        foreach (GameObject animated in new[] { game.scoreHome.gameObject, game.scoreRival.gameObject, game.playsAnimationManager.doubleFlip,
                game.playsAnimationManager.tripleFlip, game.playsAnimationManager.perfect }) {
            animated.AddComponent<Animation>();
        }
        // The button that gives up the search is part of the searching overlay.
        game.netUIManager.cancelLookingForOpponentButton.transform.SetParent(game.netUIManager.lookingForOpponent.transform, false);
        // The VS splash shows each side's picture, crest and division.
        VsUIManager vs = game.vsUIManager;
        foreach (Image side in new[] { vs.maskUser, vs.maskRival }) {
            Host.Add<Image>("UserPicture").transform.SetParent(side.transform, false);
            Host.Add<TeamLogoAdapter>("TeamLogo").transform.SetParent(side.transform, false);
        }
        foreach (Image division in new[] { vs.userDivisionContainer, vs.rivalDivisionContainer }) {
            Host.Add<Text>("DivisionText").transform.SetParent(division.transform, false);
            Host.Add<Image>("Background").transform.SetParent(division.transform, false);
        }
        vs.gameObject.SetActive(false);
        // Each crest of the header sits on a plate of its team's colour.
        foreach (TeamLogoAdapterGame logo in new[] { header.homeTeamLogoAdapter, header.awayTeamLogoAdapter }) {
            Image plate = Host.Add<Image>(logo.name + "Plate");
            plate.transform.SetParent(header.transform, false);
            logo.transform.SetParent(plate.transform, false);
        }
        OptionsManager options = Host.Add<OptionsManager>();
        options.optionsPanel.SetActive(false);
        options.musicBtn.AddComponent<Image>();
        options.effectsBtn.AddComponent<Image>();
        foreach (Component root in new Component[] { game, header, options }) Logos(root.gameObject);
    }

    /// <summary>
    /// The shop: the basic and premium pages with their price buttons (named after their pack counts),
    /// the doors, and the reveal of an opened pack.
    /// </summary>
    static void PacksScene() {
        Canvas();
        Host.Add<FaceLoader>();
        VisionFichas vision = Host.Add<VisionFichas>();
        Packs packs = Host.Add<Packs>();
        packs.barraCoinsPrefab = Template("UI/Prefabs/Header");
        packs.premiumPacksPage.SetActive(false);
        packs.flechaPrev.gameObject.SetActive(false);
        PriceLabels(packs.textPacks, packs.basicPacksPage, 5, 10, 25);
        PriceLabels(packs.textPacksPremium, packs.premiumPacksPage, 5, 10);
        foreach (Animator doors in new[] { packs.animatorDoor, packs.puertasPremium }) Host.Add<AnimationEvent1>(doors.gameObject);
        // The reveal: five tokens side by side, each turning over when it comes into focus.
        foreach (Component shown in new Component[] { vision._Nombre, vision._NombreEquipo, vision._Decoracion, vision.teamImage, vision.btnCerrar })
            shown.transform.SetParent(vision._escenaFichas.transform, false);
        vision._escenaFichas.SetActive(false);
        vision._salida_fichas.SetActive(false);
        vision.tokensParent.gameObject.SetActive(false);
        for (int i = 0; i < 5; i++) {
            vision._Fichas_ocultas.Add(Object.Instantiate(Template("Game/TokenFace"), vision.tokensParent.transform).GetComponent<TokenTextureController>());
        }
    }

    /// <summary>
    /// The album: three panels of card slots that slide in turn, and the sixteen slots of the line-up.
    /// </summary>
    static void AlbumScene(bool sellCards) {
        // The line-up slots under the canvas read the scene's FaceLoader as they wake.
        Host.Add<FaceLoader>();
        Transform canvas = Canvas();
        ImagenesAlineacion backs = Host.Add<ImagenesAlineacion>();
        backs.imagenesAlineacionSprite = new Sprite[7];
        for (int rarity = 0; rarity < 7; rarity++) backs.imagenesAlineacionSprite[rarity] = Resources.Load<Sprite>("Alineacion/back_" + rarity);
        albumController album = Host.Add<albumController>();
        album.sellCards = sellCards;
        album.padreBarra.transform.SetParent(canvas, false);
        album.barraCoinsPrefab = Template("UI/Prefabs/Header");
        album.cardPrefab = Template("Game/Card");
        album.pageSize = 12;
        album.pageCards = Slots(album.albumPanel, album.pageSize);
        album.prevPageCards = Slots(album.prevAlbumPanel, album.pageSize);
        album.nextPageCards = Slots(album.nextAlbumPanel, album.pageSize);
        album.lineUpCards = LineUpSlots(canvas);
        SelectionTutorial tutorial = album.selectionTutorial;
        foreach (GameObject phase in new[] { tutorial.phaseOne, tutorial.phaseTwo, tutorial.phaseThree, tutorial.phaseFour, tutorial.phaseFive }) phase.SetActive(false);
        tutorial.gameObject.SetActive(false);
    }

    /// <summary>
    /// The offer: its price and discount, and the places where its items float in.
    /// </summary>
    static void OfferScene() {
        Canvas();
        Host.Add<FaceLoader>();
        OfferManager offer = Host.Add<OfferManager>();
        offer.gameObject.AddComponent<Animator>();
        offer.btnContinue.AddComponent<Image>();
        offer.btnContinue.SetActive(false);
        OfferItemKinds(offer.item1);
        offer.item1.gameObject.SetActive(false);
        offer.playerTokenPrefab = Template("Game/TokenFace").GetComponent<TokenTextureController>();
        offer.offerItemPrefab = Template("UI/Prefabs/OfferItem").GetComponent<OfferItemController>();
        foreach (Animator place in new[] { offer.uiPosition, offer.tokenPosition }) {
            Animator floating = Host.Add<Animator>("FloatingPosition");
            floating.transform.SetParent(place.transform, false);
            Host.Add<Animator>("tick_starter").transform.SetParent(floating.transform, false);
            place.gameObject.SetActive(false);
        }
        CountdownOffer countdown = Host.Add<CountdownOffer>();
        foreach (string unit in new[] { "Days", "Hours", "Minutes", "Seconds" }) {
            Text time = Host.Add<Text>(unit);
            time.transform.SetParent(countdown.transform, false);
            countdown.elements.Add(time);
        }
    }

    /// <summary>What an offer item names for each kind of reward.</summary>
    static OfferItemController OfferItemKinds(OfferItemController item) {
        foreach (RewardTypes type in new[] { RewardTypes.Coins, RewardTypes.Packs, RewardTypes.Player })
            item.typeItems.Add(new OfferItemController.TypeItem { type = type, name = type.ToString().ToUpper() });
        return item;
    }

    /// <summary>
    /// The tournament: the bracket of three matches with their rewards, the tournament's line-up and
    /// its welcome, and the end-of-tournament overlay.
    /// </summary>
    static void TorneoScene() {
        Host.Add<FaceLoader>();
        Transform canvas = Canvas();
        ImagenesAlineacion backs = Host.Add<ImagenesAlineacion>();
        backs.imagenesAlineacionSprite = new Sprite[7];
        ImagenesTorneo images = Host.Add<ImagenesTorneo>();
        images.anillos = new Sprite[4];
        TournamentController tournament = Host.Add<TournamentController>();
        tournament.mainCanvasOverlay = canvas;
        tournament.lineUpCards = LineUpSlots(canvas);
        foreach (LineUpCardUI slot in tournament.lineUpCards) {
            slot.gameObject.AddComponent<Animator>().enabled = false;
            // The tournament scene has no album.
            Object.DestroyImmediate(slot.album.gameObject);
        }
        for (int i = 0; i < 3; i++) {
            RewardUIController reward = Host.Add<RewardUIController>("Reward" + i);
            reward.transform.SetParent(tournament.rewardsParent, false);
            reward.tickLoser.SetActive(false);
            tournament.rewardUIList.Add(reward);
        }
        foreach (GameObject off in new[] { tournament.ticIzquierdo, tournament.crossIzquierdo, tournament.ticCentral, tournament.crossCentral,
                tournament.ticDerecho, tournament.crossDerecho, tournament.recogerRecompensa.gameObject, tournament.OFT.gameObject }) off.SetActive(false);
        Host.Add<Text>(tournament.recogerRecompensa.gameObject).gameObject.AddComponent<I18N>().key = "bt_collect";
        // The end overlay: the medal's clip moves on to the reward view, which holds the packs.
        OverlayFinalTorneo end = tournament.OFT;
        end.win.AddComponent<Animator>();
        end.win.AddComponent<MedallaAS>();
        end.numPacks.transform.SetParent(end.rewardObject.transform, false);
        end.rewardObject.SetActive(false);
        WelcomeToTheTournament welcome = tournament.welcomeAnimationRoot;
        welcome.cardInstantiate = Template("Game/Card");
        welcome.soundWelcome.clip = Resources.Load<AudioClip>("Sounds/welcome_tournament");
        welcome.positions = new GameObject[16];
        for (int i = 0; i < 16; i++) {
            welcome.positions[i] = new GameObject("position" + i);
            welcome.positions[i].transform.SetParent(welcome.transform, false);
        }
        welcome.gameObject.AddComponent<Animator>().enabled = false;
        welcome.GetComponent<Animator>().defaultState = "TournamentWelcome";
        welcome.gameObject.SetActive(false);
        Logos(tournament.gameObject);
    }

    /// <summary>
    /// The end-of-season screen: up to three reward balls, and the stars that carry the player into the
    /// next season's division.
    /// </summary>
    static GameObject SeasonReward() {
        SeasonRewardCtrl season = Host.Add<SeasonRewardCtrl>("SeasonReward");
        season.recompensaCoinPrefab = Template("UI/Prefabs/Season/Coins");
        season.recompensaStarPrefab = Template("UI/Prefabs/Season/Stars");
        season.recompensaPlayerPrefab = Template("UI/Prefabs/Season/Card");
        Animator[] balls = { season._recompensa_1, season._recompensa_2, season._recompensa_3 };
        for (int i = 0; i < balls.Length; i++) {
            Reward_Btn_AS ball = Host.Add<Reward_Btn_AS>(balls[i].gameObject);
            ball.Reward_Number = i + 1;
            ball.Ctrl = season;
            balls[i].gameObject.SetActive(false);
        }
        LevelUpReward levelUp = season._levelUp;
        for (int i = 0; i < 5; i++) {
            LevelUpRewardStart star = new GameObject("star" + i, typeof(Animator)).AddComponent<LevelUpRewardStart>();
            star.transform.SetParent(levelUp.transform, false);
            star.padre = levelUp;
            levelUp.estrellas.Add(star);
        }
        foreach (GameObject off in new[] { season._recompensa, season._boton_Continuar, season._bg_de_recompensas, levelUp.gameObject,
                levelUp.estrellaMovil, levelUp.mensajeFinal, levelUp.botonFinal }) off.SetActive(false);
        return season.gameObject;
    }

    /// <summary>
    /// The friends: a row for each Facebook friend.
    /// </summary>
    static void FriendsScene() {
        Transform canvas = Canvas();
        FriendManager friends = Host.Add<FriendManager>();
        friends.padreBarra.transform.SetParent(canvas, false);
        friends.barraCoinsPrefab = Template("UI/Prefabs/Header");
        friends.prefabAmigos = Template("UI/Prefabs/Amigo").GetComponent<Amigo>();
    }

    static GameObject[] Slots(GameObject panel, int count) {
        GameObject[] slots = new GameObject[count];
        for (int i = 0; i < count; i++) {
            slots[i] = Object.Instantiate(Template("Game/Card"), panel.transform);
            slots[i].SetActive(false);
        }
        return slots;
    }

    /// <summary>The sixteen slots of a line-up.</summary>
    static LineUpCardUI[] LineUpSlots(Transform canvas) {
        LineUpCardUI[] slots = new LineUpCardUI[16];
        for (int i = 0; i < slots.Length; i++) {
            slots[i] = Host.Add<LineUpCardUI>("LineUp" + i);
            slots[i].transform.SetParent(canvas, false);
            slots[i].cardPrefab = Template("Game/Card");
        }
        return slots;
    }

    static void PriceLabels(List<Text> labels, GameObject page, params int[] packs) {
        foreach (int count in packs) {
            Button button = Host.Add<Button>("Button" + count);
            button.transform.SetParent(page.transform, false);
            Text price = Host.Add<Text>("price");
            price.transform.SetParent(button.transform, false);
            labels.Add(price);
        }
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
        // The legend division gives the menu's buttons their own images.
        foreach (Button button in new[] { home.btPlay, home.btShop, home.btLineup, home.btCollection, home.btTorneo }) button.gameObject.AddComponent<Image>();
        home.accountParent.SetActive(false);
        home.popupObject.SetActive(false);
        home.popupFacebook.SetActive(false);
        home.backButton.SetActive(false);
        Logos(home.gameObject);
        Host.Add<Intersitial>();
        CountdownOfferHome countdown = Host.Add<CountdownOfferHome>(home.offerButton.gameObject);
        countdown.elements.Add(Host.Add<Text>("countdown"));
        countdown.elements[0].transform.SetParent(home.offerButton.transform, false);
        // The daily missions open from their button on Home.
        Host.Add<DailyRewardsHomeButton>();
        Logos(Host.Add<DailyRewardOverlayController>().gameObject);
        // The account panel holds the e-mail opt-in.
        HomeEmailController email = Host.Add<HomeEmailController>();
        email.transform.SetParent(home.accountParent.transform, false);
        email.politica.SetActive(false);
        email.btnEnviar.interactable = false;
    }
}
