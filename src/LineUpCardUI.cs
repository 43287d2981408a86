using System;
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using UnityEngine.UI;
using UnityEngine.SceneManagement;


/// <summary>
/// Line-up slot that shows a card or an empty back, and lets the player lift the card out as an
/// enlarged copy that follows the touch.
/// </summary>
public class LineUpCardUI : MonoBehaviour {

    /// <summary>
    /// Aspect ratios as width over height in portrait: 9/16 = 0.5625 and 3/4 = 0.75.
    /// </summary>
    private const float aspect16_9 = 0.5625f;
    private const float aspect4_3 = 0.75f;
    private const float aspectdiff = aspect4_3 - aspect16_9;

    /// <summary>
    /// Seconds the pointer must stay down before the enlarged card appears on its own.
    /// </summary>
    private float bigCardTimer = 0.2f;

    public CardData data;

    public Text nameText;
    public Image backSprite;
    public Image faceSprite;

    public albumController album;
    public GameObject canvas;
    public GameObject cardPrefab;
    private GameObject bigCard;

    private bool pointerPressed = false;
    private float pointerPressedTimer = 0;

    private bool dragFlag = false;

    public Vector2 dragAdjust;
    
    public Vector2 dragAdjustRate3_4;
    
    public float dragScale;

    private ImagenesAlineacion arrayAlineacion;
    private FaceLoader arrayCaras;

    /// <summary>
    /// Se obtiene el componente faceloader de la escena
    /// </summary>
    private void Awake() {
        arrayCaras = FaceLoader.instance;
    }

    /// <summary>
    /// Se obtiene el array de objetos de tipo imagenes de alineacion de la escena
    /// </summary>
    public void Start() {
        arrayAlineacion = FindObjectOfType<ImagenesAlineacion>();

        // Only logs the problem; later calls still use these references as they are.
        if(arrayAlineacion == null || arrayCaras == null) {
            Debug.LogError("ERROR: no se pueden obtener imagenes");
        }
    }

    /// <summary>
    /// Sets the card for this slot; null shows the slot as empty.
    /// </summary>
    public void Init(CardData cd)
    {
        data = cd;
        UpdateInterfaceData();
    }

    /// <summary>
    /// Se chequea la informacion de los player data
    /// </summary>
    public void UpdateInterfaceData()
    {
        if (data == null)
            ShowEmptySlot();
        else
            ShowFullSlot();
    }

    /// <summary>
    /// Muestra un slot vacío. Equivalente a ninguna carta puesta
    /// en la alineación.
    /// </summary>
    private void ShowEmptySlot()
    {
        // Index 0 of the rarity sprite array doubles as the empty-slot back, so that array must
        // always have an entry at 0.
        backSprite.sprite = GetSlotByRarity(0);
        faceSprite.gameObject.SetActive(false);
        nameText.text = string.Empty;
    }

    /// <summary>
    /// Muestra un slot ocupado. Equivalente al UpdateinterfaceData original.
    /// </summary>
    private void ShowFullSlot() {

        backSprite.sprite = GetSlotByRarity(data.Rarity);
        // Face 0 is the fallback when the loader returns null for this card id.
        Sprite playerFaceSprite = arrayCaras.GetPlayerface(data.Id);
        if(playerFaceSprite == null) {
            playerFaceSprite = arrayCaras.GetPlayerface(0);
        }
        faceSprite.sprite = playerFaceSprite;
        faceSprite.gameObject.SetActive(true);

        nameText.text = data.Name;
        nameText.color = RarityDontDestroy.instance.GetColoresRareza(data.Rarity).colorBase;
    }

    /// <summary>
    /// Busca dentro del array de Sprites de imagenAlineacion
    /// el objecto correspondiente a la rareza indicada.
    /// </summary>
    private Sprite GetSlotByRarity(int rarity) {
        // Start may not have run yet when Init is called right after instantiation, so this falls
        // back to the static instance.
        if(arrayAlineacion == null) {
            arrayAlineacion = ImagenesAlineacion.instance;
        }
        // Rarity is used directly as an index; a rarity outside the sprite array throws.
        return arrayAlineacion.imagenesAlineacionSprite[rarity];
    }

    /// <summary>
    /// Muestra la carta en grande
    /// </summary>
    public void ShowBigCard() {
        // Creates a new card object each time; callers check bigCard first so only one exists per
        // slot.
        bigCard = Instantiate(cardPrefab);
        var cardUI = bigCard.GetComponent<CardUI>();
        cardUI.Init(data, true, true, 0);
        // Parented to the enclosing Canvas so the card draws above the line-up rather than inside
        // the slot layout.
        bigCard.transform.SetParent(gameObject.transform.GetComponentInParent<Canvas>().transform);
        bigCard.transform.localScale = new Vector3(dragScale, dragScale, dragScale);
        UpdateBigCardPosition();
    }

    /// <summary>
    /// Actualiza el tiempo desde que se levanta carta y actualiza su posicion
    /// </summary>
    public void Update() {
        // Outside the tournament scene, all press and drag handling stops while the album forbids
        // removing cards.
        if (!IsOnTournamentScene()) {
            if (!album.canRemoveCardsFromLineUp()) {
                return;
            }
        }

        if (data==null)
            return;

        // Long press: once the timer passes bigCardTimer the enlarged card appears without any
        // drag.
        if (pointerPressed && !bigCard)
        {
            pointerPressedTimer += Time.deltaTime;
            if (pointerPressedTimer >= bigCardTimer)
            {
                ShowBigCard();
            }
        }

        if (dragFlag)
            UpdateBigCardPosition();
    }


    /// <summary>
    /// Maps the camera aspect to 0 at 16:9 and 1 at 3:4, e.g. 0.66 gives (0.66 - 0.5625) / 0.1875 ≈
    /// 0.52.
    /// </summary>
    private float CalculateActualRatio() {
        return (Camera.main.aspect - aspect16_9) / aspectdiff;
    }

    /// <summary>
    /// Vector2.Lerp clamps t to 0..1, so screens narrower than 16:9 or wider than 3:4 get the end
    /// values.
    /// </summary>
    private Vector2 GetScaledValue(Vector2 from, Vector2 to) {
        return Vector2.Lerp(from, to, CalculateActualRatio());
    }

    private void UpdateBigCardPosition() {
        Vector2 pos;
        Vector2 dragAdjustApplicable;

        //Configuracion necesaria para que se vea correcto en pantallas 3:4
        pos = Input.GetTouch(0).position;
        // In the tournament scene the card does not follow the finger; it is pinned at the origin.
        if(IsOnTournamentScene()) {
            pos = transform.position;
        }
        dragAdjustApplicable = GetScaledValue(dragAdjust, dragAdjustRate3_4);

        if (!IsOnTournamentScene()) {
            bigCard.transform.position = pos + dragAdjustApplicable;
        } else {
            bigCard.transform.position = new Vector2(0, 0);
        }
    }

    /// <summary>
    /// The slot is emptied at drag start so the card looks lifted out; PointerUp either removes it
    /// or refills the slot.
    /// </summary>
    public void BeginDrag()
    {
        
        if (data == null)
            return;

        // Set before the permission check, so Update still gates the position update through the
        // same check.
        dragFlag = true;

        if (!IsOnTournamentScene()) {
            if (!album.canRemoveCardsFromLineUp()) {
                return;
            }
        }


        ShowEmptySlot();
        if (!bigCard)
        {
            ShowBigCard();
        }
    }

    public void PointerDown()
    {
        // Set before the permission check so PointerUp always sees a consistent state.
        pointerPressed = true;

        if (!IsOnTournamentScene()) {
            if (!album.canRemoveCardsFromLineUp()) {
                return;
            }
        }

        pointerPressedTimer = 0;
        if (!IsOnTournamentScene()) {
            // Blocks album swiping while a card is held; PointerUp unblocks it.
            album.swipeBlocked = true;
        }
        // Sends the first line-up change analytics event once per install, tracked by this
        // PlayerPrefs flag.
        if (PlayerPrefs.GetInt("Alineacion") == 0)
        {
            AnalyticsPRINOTRA.Event_Line_up_Changed_First(User.league);
            PlayerPrefs.SetInt("Alineacion", 1);    
        }
    }

    public void PointerUp()
    {
        pointerPressed = false;
        dragFlag = false;

        // In the tournament cards are never removed; releasing always puts the card back.
        if(IsOnTournamentScene()) {
            HideBigCardAndRefillLineUpSlot();
            return;
        }

        if (!album.canRemoveCardsFromLineUp()) {
            return;
        }

        album.swipeBlocked = false;
        if (bigCard)
        {
            // Dropping the card in the upper half of the screen removes it from the line-up; the
            // lower half returns it.
            if(bigCard.transform.position.y >= Screen.height / 2)
            {
                Destroy(bigCard);
                bigCard = null;
                album.RemoveCardLineUp(this);
            }
            else
            {
                HideBigCardAndRefillLineUpSlot();
            }
        }
        else
        {
            album.RemoveCardLineUp(this);
        }
    }

    /// <summary>
    /// Destruye la carta grande, y volvemos a dar la cara al slot de carta. 
    /// Nos devuelve a un estado previo a los drags.
    /// </summary>
    private void HideBigCardAndRefillLineUpSlot() {
        if(bigCard == null) {
            return;
        }

        Destroy(bigCard);
        bigCard = null;
        ShowFullSlot();
    }

    /// <summary>
    /// Returns true if we are executing the Tournament scene
    /// </summary>
    /// <returns>true, when current scene is the tournament's one</returns>
    private bool IsOnTournamentScene() {
        // Compared against the scene name, so renaming the scene changes behaviour throughout this
        // class.
        return SceneManager.GetActiveScene().name.Equals("Torneo");
    }

    
}
