/*
 * Runs the in-match quick chat. The local player picks a picture emoji or a canned phrase; it is
 * shown above their own header and sent to the rival through NetworkManager. Messages from the
 * rival are shown above the rival header unless the rival is muted. Start swaps in the alternate
 * Borussia menu and emoji sets, judging the sent side by the current franchise and the received
 * side by the rival's team. Both directions share the Emojis enum, which splits into pictures and
 * phrases at TEXT_HOLA.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
/// <summary>
/// Marks a menu button with the message it sends; SendEmoji reads it from the selected button.
/// </summary>
public class EmojiButton : MonoBehaviour {
    public EmojiMenuController.Emojis emoji;
}
public class EmojiMenuController : MonoBehaviour {
    /// <summary>
    /// Values 1–5 are pictures and index the emoji arrays at value − 1, so EMOJI_ANGRY is element 0
    /// and the arrays must list the pictures in this order; values from 6 are phrases picked by
    /// ChooseRandomText.
    /// </summary>
    public enum Emojis {NONE=0,EMOJI_ANGRY=1,EMOJI_SLEEPY=2,EMOJI_EXCITED=3,EMOJI_CRYING=4,EMOJI_JOKER=5,TEXT_HOLA=6,TEXT_BIEN_JUGADO=7,TEXT_GRACIAS=8,TEXT_AMENAZA=9,TEXT_UPS=10,TEXT_ADIOS=11};

    private bool showingMenu;
    private bool rivalSilenced;

    /// <summary>
    /// Lets the chat analytics event fire once per controller; SendEmoji clears it after the first
    /// message.
    /// </summary>
    public bool unaVezPorPartido = true;

    /// <summary>
    /// Set in Awake; the last controller to wake is the one other code reaches.
    /// </summary>
    public static EmojiMenuController instance;

    public GameObject EmojiMenu;
    public GameObject EmojiMenuBVB;
    public GameObject EmojiWindow;
	public GameObject SentEmojisParent;
	public GameObject SentEmojisParentBVB;
	public GameObject[] SentEmojis;
	public GameObject[] SentEmojisBVB;
	public GameObject SentText;
	public GameObject ReceivedEmojisParent;
	public GameObject ReceivedEmojisParentBVB;
	public GameObject[] ReceivedEmojis; 
	public GameObject[] ReceivedEmojisBVB;
    public GameObject ReceivedText;
	public GameObject MyHeaderPivotPoint;
	public GameObject RivalHeaderPivotPoint;
	public Camera HeaderCamera;
	public Image[] MisElementosColoreables;
	public Image[] RivalElementosColoreables;
    public string[] TextHolaOptions;
    public string[] TextBienJugadoOptions;
    public string[] TextGraciasOptions;
    public string[] TextAmenazaOptions;
    public string[] TextUpsOptions;
    public string[] TextAdiosOptions;

    public Image iconSilencioRival;
	public Sprite spriteRivalOn;
	public Sprite spriteRivalOff;

    void Awake () {
        instance = this;
    }

    void Start () {
        // Sent visuals follow the player's own franchise and received ones the rival's team, so
        // each side's set can differ.
        if (Services.instance.currentFranchise == Franchises.Borussia) {
            SentEmojisParent = SentEmojisParentBVB;
            SentEmojis = SentEmojisBVB;
            EmojiMenu = EmojiMenuBVB;
        }

        if (GameManager.instance.remotePlayer.GetTeamID() == (int)Franchises.Borussia) {
            ReceivedEmojisParent = ReceivedEmojisParentBVB;
            ReceivedEmojis = ReceivedEmojisBVB;
        }

        // Rival colours are applied later, on each received message.
        SetMyColors();
    }

	private void SetMyColors()
	{
		int selectedFranchise = User.GetFranchiseID();
		Color selectedFranchiseColorPrincipal = FranchiseUtil.GetColorPrincipalTeam(selectedFranchise, true);
		foreach(Image im in MisElementosColoreables)
		{
			im.color = selectedFranchiseColorPrincipal;
		}
	}

	private void SetRivalColors()
	{
		int selectedFranchise = GameManager.instance.remotePlayer.GetTeamID();
		Color selectedFranchiseColorPrincipal = FranchiseUtil.GetColorPrincipalTeam(selectedFranchise, false);
		foreach(Image im in RivalElementosColoreables)
		{
			im.color = selectedFranchiseColorPrincipal;
		}
	}

	private Vector2 GetPivotPosition()
	{
		return RectTransformUtility.WorldToScreenPoint(this.HeaderCamera, MyHeaderPivotPoint.transform.position);
	}

	private Vector2 GetRivalPivotPosition()
	{
		return RectTransformUtility.WorldToScreenPoint(this.HeaderCamera, RivalHeaderPivotPoint.transform.position);
	}

    public void SendEmoji(){
        // The menu closes before the NONE check, so picking NONE just closes it.
        HideMenu();
        // The clicked button is read from the EventSystem's current selection, so this must be
        // wired to a button carrying an EmojiButton.
        GameObject emojiButtonObj = EventSystem.current.currentSelectedGameObject;
		EmojiButton emojiButton = emojiButtonObj.GetComponent<EmojiButton>();
		if (emojiButton.emoji == Emojis.NONE)
		{
			return;
		}

        // Values below TEXT_HOLA are pictures; the rest are phrases.
        if (emojiButton.emoji<Emojis.TEXT_HOLA){
            ShowSentEmoji(emojiButton.emoji);
        } else {
            ShowSentText(emojiButton.emoji);
        }
        // The message goes to the rival whichever way it was shown locally.
        NetworkManager.instance.SendMessageEv(emojiButton.emoji);
        if (unaVezPorPartido) {
            AnalyticsPRINOTRA.Match_With_Chat (User.league,emojiButton.emoji.ToString());
            unaVezPorPartido = false;
        }
    }

    private void ShowSentText(Emojis em)
	{
        SentText.SetActive(true);
        SentText.GetComponentInChildren<Text>().text = ChooseRandomText(em);
    }

	private void ShowSentEmoji(Emojis em)
	{
        SentEmojisParent.SetActive(true);
        foreach(GameObject emoji in SentEmojis) {
            emoji.SetActive(false);
        }
        // All pictures are hidden, then one is shown; for EMOJI_JOKER (5) that is element 4.
        SentEmojis[(int)em-1].SetActive(true);
    }

	private void ShowReceivedText(Emojis em)
	{
        ReceivedText.SetActive(true);
        ReceivedText.GetComponentInChildren<Text>().text = ChooseRandomText(em);
    }

	public void ShowReceivedEmoji(Emojis em)
	{
        // A muted rival's messages are dropped before any colour or display change.
        if(this.rivalSilenced) return;
        SetRivalColors();
        if (em >= Emojis.TEXT_HOLA)
        {
            ShowReceivedText(em);
            return;
        }

        ReceivedEmojisParent.SetActive(true);
        foreach(GameObject emoji in ReceivedEmojis) {
            emoji.SetActive(false);
        }
        ReceivedEmojis[(int)em-1].SetActive(true);
    }

	public void ShowMenu() {
        // While a sent message is still on screen, this call neither opens nor closes the menu.
        if(this.IsShowingSentMessage()){
            return;
        }
		// Toggles, so a second call closes the menu.
		EmojiMenu.SetActive(!showingMenu);
		showingMenu = !showingMenu;
		Vector2 pointerPos = this.GetPivotPosition();
	}

	public void SilenceRival()
	{
        // Each call flips muting; the icon shows spriteRivalOff while muted.
        rivalSilenced = !rivalSilenced;
		iconSilencioRival.sprite = rivalSilenced ? spriteRivalOff : spriteRivalOn;
	}

    private bool IsShowingSentMessage(){
        return SentEmojisParent.GetActive() || SentText.GetActive();
    }

    private void HideMenu() {
        EmojiMenu.SetActive(false);
        showingMenu = false;
    }



    private string ChooseRandomText(Emojis textType)
    {
        switch (textType)
        {
            case Emojis.TEXT_HOLA:
                // Random.Range with ints excludes the maximum, so with three options the index is
                // 0, 1 or 2; the chosen string is a key translated by I18NDictionary.
                return I18NDictionary.Get(TextHolaOptions[Random.Range(0, TextHolaOptions.Length)]);
            case Emojis.TEXT_BIEN_JUGADO:
                return I18NDictionary.Get(TextBienJugadoOptions[Random.Range(0, TextBienJugadoOptions.Length)]);
            case Emojis.TEXT_GRACIAS:
                return I18NDictionary.Get(TextGraciasOptions[Random.Range(0, TextGraciasOptions.Length)]);
            case Emojis.TEXT_AMENAZA:
                return I18NDictionary.Get(TextAmenazaOptions[Random.Range(0, TextAmenazaOptions.Length)]);
            case Emojis.TEXT_UPS:
                return I18NDictionary.Get(TextUpsOptions[Random.Range(0, TextUpsOptions.Length)]);
            case Emojis.TEXT_ADIOS:
                return I18NDictionary.Get(TextAdiosOptions[Random.Range(0, TextAdiosOptions.Length)]);
            default:
                // Picture emojis and NONE have no phrase.
                return string.Empty;

        }
    }


}
