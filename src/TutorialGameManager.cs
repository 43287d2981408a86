using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The tutorial match: against a bot, with the tutorial's own cards, no server and no network. While
/// its steps run, the bot only plays when a step makes it play, and the steps hear of the player's
/// plays; once the last step ends it is a normal match against the bot. The player's own collection
/// and line-up are given back when the tutorial scene closes.
/// </summary>
public class TutorialGameManager : GameManager {
    const string TUTORIAL_RIVAL_LINEUP = "18,19,20,21,22,23,24,25,26,27,28,29,30,31,32,33";
    const int INITIAL_HAND = 4;

    public TutorialSequenceManager sequenceManager;
    public TutorialHandManager tutorialHand;
    public DragDropSequence dragDropSequence;
    public FlipSequence flipSequence;
    public BotSecondPlaySequence botSecondPlaySequence;

    [HideInInspector]
    public bool isDragDropSequence;
    [HideInInspector]
    public bool isFlipSequence;
    [HideInInspector]
    public bool isBotSecondPlaySequence;

    bool sequencesFinished;
    Dictionary<int, CardData> userCollection;
    Dictionary<int, CardData> userLineUp;

    void Awake() {
        instance = this;
        turn = 0;
        userCollection = User.collection;
        userLineUp = User.lineUpCards;
        User.InitForTutorial();
        remotePlayer.SetLineUp(TUTORIAL_RIVAL_LINEUP);
    }

    void Start() {
        SetUserLocalData();
    }

    void OnDestroy() {
        User.collection = userCollection;
        User.lineUpCards = userLineUp;
    }

    /// <summary>
    /// Called by the welcome step: the rival sits down, the player starts and is dealt a hand.
    /// </summary>
    public void StartMatchTutorial() {
        remotePlayer.SetUsername("Rival");
        remotePlayer.SetUserID("0");
        remotePlayer.SetTeamID(FranchiseUtil.GetRandomTeamID());
        remotePlayer.SetDivision(Player.MAX_DIVISION);
        remotePlayer.StartBot();
        turn = 1;
        board.SetInitialBorder(true);
        SetupColoresToken();
        headerManager.SetHeaderInfo(userPlayer, remotePlayer);
        headerManager.ActiveHeader();
        tutorialHand.DealInitialHand(INITIAL_HAND);
    }

    public void SetAsSequencesFinished() {
        sequencesFinished = true;
        User.SetHasTutorialFinish();
    }

    public override bool IsTutorial() {
        return true;
    }

    public override TutorialSequenceManager.TutorialSequences GetTutorialSequence() {
        return sequenceManager.GetCurrentSequence();
    }

    /// <summary>
    /// The player's card has landed: the step that asked for it goes on. Nothing goes to the network.
    /// </summary>
    public override void PlayCard(CardUI card, Cell cell) {
        if (isDragDropSequence) {
            dragDropSequence.FinishedPlayingCard();
        }
        if (isFlipSequence) {
            flipSequence.FinishedPlayingCard();
        }
    }

    public override void PlayPlayAnimations(int flips, int rarity = 1) {
        base.PlayPlayAnimations(flips, rarity);
        if (isBotSecondPlaySequence && IsPlayerTurn(remotePlayer)) {
            botSecondPlaySequence.Finish();
        }
    }

    protected override void CheckLocalUserTurn() {
        if (sequencesFinished) {
            base.CheckLocalUserTurn();
        }
    }

    protected override void CheckBotTurn() {
        if (sequencesFinished) {
            base.CheckBotTurn();
        }
    }

    /// <summary>
    /// The tutorial match is not stored: it ends on the congratulations screen.
    /// </summary>
    public override void ShowFinalScreen() {
        gameEnded = true;
        GameObject congratulations = Instantiate(congratulationsPrefab);
        congratulations.transform.SetParent(canvasOverlay, false);
    }
}
