using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A card drawn on screen: its name, its four attack values, rarity and face. In a match it belongs to
/// a player and sits in the hand; dropping it on a board cell plays it. In the album a tap puts it in
/// the line-up.
/// </summary>
public class CardUI : MonoBehaviour {
    const float ENTRY_TIME = 0.3f;

    public Text nameText;
    public Text topText;
    public Text bottomText;
    public Text leftText;
    public Text rightText;
    public Image face;
    public Image background;
    public GameObject lockedCover;
    public GameObject shinyEffect;
    public GameObject glow;
    public GameObject skillGlow;
    public GameObject sellButton;

    CardData data;
    Player owner;
    bool owned = true;
    GameManager gameManager;
    HandManager hand;
    RectTransform slot;

    /// <summary>
    /// While blocked the card cannot be picked up (the tutorial points at one card at a time).
    /// </summary>
    public bool blocked;

    #region Setup
    /// <summary>
    /// A card of a match: it belongs to the player. The data is null once the player's line-up is
    /// used up, and the card then shows nothing.
    /// </summary>
    public void Init(Player cardOwner, CardData cardData, int teamID) {
        owner = cardOwner;
        Show(cardData, true, teamID);
    }

    /// <summary>
    /// A card outside a match; a card the player does not own shows locked. In the album of the collection screen a card
    /// held more than once offers its sale.
    /// </summary>
    public void Init(CardData cardData, bool bigView = false, bool isOwned = true, int teamID = 0) {
        owner = null;
        Show(cardData, isOwned, teamID);
        albumController album = albumController.instance;
        sellButton.SetActive(!bigView && isOwned && data != null && data.Counter > 1 && album != null && album.sellCards);
    }

    void Show(CardData cardData, bool isOwned, int teamID) {
        data = cardData;
        owned = isOwned;
        gameObject.SetActive(data != null);
        if (data == null) {
            return;
        }
        nameText.text = data.Name;
        topText.text = data.Top.ToString();
        bottomText.text = data.Bottom.ToString();
        leftText.text = data.Left.ToString();
        rightText.text = data.Right.ToString();
        face.sprite = FaceLoader.instance.GetPlayerface(data.Id);
        background.color = RarityDontDestroy.instance.GetColoresRareza(data.Rarity).colorBase;
        nameText.color = FranchiseUtil.GetColorPrincipalTeam(teamID == 0 ? User.GetFranchiseID() : teamID);
        lockedCover.SetActive(!owned);
        shinyEffect.SetActive(data.Shiny);
    }

    public CardData getCardData() {
        return data;
    }

    public Player GetOwner() {
        return owner;
    }

    public int getTopAttack() {
        return data.Top;
    }

    public int getBottomAttack() {
        return data.Bottom;
    }

    public int getLeftAttack() {
        return data.Left;
    }

    public int getRightAttack() {
        return data.Right;
    }
    #endregion

    #region Hand
    /// <summary>
    /// The card's place in the hand.
    /// </summary>
    public void InitIngameData(GameManager gm, HandManager handManager, RectTransform handSlot) {
        gameManager = gm;
        hand = handManager;
        slot = handSlot;
    }

    /// <summary>
    /// The card of the first deal comes into the hand, and the next card of the deal follows it.
    /// </summary>
    public void StartEntradaSinFlip() {
        StartCoroutine(Entrada(true));
    }

    /// <summary>
    /// A card drawn during the match comes into the hand turning over.
    /// </summary>
    public void StartEntradaConFlip() {
        StartCoroutine(Entrada(false));
    }

    IEnumerator Entrada(bool deal) {
        yield return new WaitForSeconds(ENTRY_TIME);
        MoveToHand();
        if (deal) {
            hand.DrawCardToHand();
        }
    }

    public void MoveToHand() {
        transform.position = slot.position;
    }

    public void SetGlow(bool active) {
        glow.SetActive(active);
    }

    public void SetSkillGlow(bool active) {
        skillGlow.SetActive(active);
    }
    #endregion

    #region Input
    /// <summary>
    /// The end of a drag over the board cell (row, column): the card is played there, or goes back to
    /// the hand when it cannot be.
    /// </summary>
    public void DropOnCell(int row, int column) {
        HandManager.isDraggingCard = false;
        BoardManager board = gameManager == null ? null : gameManager.GetBoardManager();
        Cell cell = board == null ? null : board.getCell(row, column);
        if (blocked || cell == null || cell.getPlayerToken() != null || !board.Accepts(cell) || !gameManager.IsPlayerTurn(owner)) {
            MoveToHand();
            return;
        }
        board.PlayCard(this, cell);
    }

    /// <summary>
    /// The card's sell button: the sale of one copy, for what the server pays.
    /// </summary>
    public void Sell() {
        UIOverlayManager.CreateTextOverlaySellCard(data.Id, Config.cardSellPrice * data.Rarity);
    }

    /// <summary>
    /// A tap on a card of the album puts it in the line-up.
    /// </summary>
    public void PointerUp() {
        if (owner == null && owned && albumController.instance != null) {
            albumController.instance.AddCardLineUp(this);
        }
    }
    #endregion
}
