/*
 * Runs the offer screen for one purchasable bundle. The static LoadOffer parses the offer JSON
 * into static fields, so the data outlives scene loads. When the scene starts, Start reads those
 * fields to tint the screen, fill in the prices and place one animated slot per reward. Buy passes
 * the product to Payments, and the purchase callback grants the rewards, plays the bought
 * animation and zeroes the timer.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using System;
using UnityEngine.Events;
using SimpleJSON;
using UnityEngine.SceneManagement;

public class OfferManager : MonoBehaviour
{

    public static PRINOTRAProduct product;

    public Image backgroundImage;
    public Text firstText, secondText;
    public Image buyButtonImage;

    public Text oldCost, newCost, discountText;
    public Image discountPercentImage;

    public Animator uiPosition, tokenPosition;
    public GameObject btnContinue;

    public Sprite specialOfferSprite, StarterOfferSprite;

    public TokenTextureController playerTokenPrefab;
    public OfferItemController offerItemPrefab;
    public OfferItemController item1;
    private int itemCount;

    /// <summary>
    /// This is the Time.time at load. Together with offerTime, the offer length in seconds, it
    /// drives GetRemainingTime.
    /// </summary>
    private static float timeReadedFromDatabase;
    private static int offerTime;
    private static List<OfferItem> items;
    private static int discount;
    /// <summary>
    /// Set by the purchase callback and read through IsOfferBought.
    /// </summary>
    private static bool bought;

    private List<Animator> itemsAtScene;
    private List<Animator> ticksAtScene;

    public enum eOfferType
    {
        OfferTypeStarterPack=1,
        OfferTypeSpecialOffer
    }

    public static eOfferType type;

    private const string specialOfferColor = "89e68b";
    private const string starterPackColor = "ffc742";


    /// <summary>
    /// The load time and an empty item list are set before any check, so null data leaves an offer
    /// with no items. The method stops early when Payments has no product for the id, or when the
    /// timer is unparsable or not positive. Non-numeric product_id, discount, type or quantity
    /// values make int.Parse throw.
    /// </summary>
    public static void LoadOffer(JSONNode data)
    {
       

        timeReadedFromDatabase = Time.time;

        items = new List<OfferItem>();

        if (data == null)
            return;

        int product_id = int.Parse(data["product_id"].Value);

        product = Payments.instance.GetProductByID(product_id);
        if (product == null)
            return;

        offerTime = 0;
        int.TryParse(data["timer"].Value, out offerTime);
        if (offerTime <= 0)
            return;

        discount = int.Parse(data["discount"].Value);
        type = (eOfferType) int.Parse(data["type"].Value);

        foreach (JSONNode item in data["items"].Childs)
        {
            OfferItem newItem = new OfferItem();
            newItem.type = (RewardTypes) int.Parse(item["type"].Value);

            // For player rewards the quantity field carries the player id, not a count, and amount
            // stays 0.
            if (newItem.type == RewardTypes.Player)
            {
                newItem.idPlayer = int.Parse(item["quantity"].Value);
            }
            else
            {
                newItem.amount = int.Parse(item["quantity"].Value);
            }

            items.Add(newItem);
        }
    }

    public static void ReturnToHome()
    {
        // Photon message dispatch is paused before the Home scene loads.
        PhotonNetwork.isMessageQueueRunning = false;
        SceneManager.LoadScene("Home");
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Back is ignored while Payments reports a payment in progress.
            if (Payments.instance.IsPaying())
                return;

            ReturnToHome();
        }
    }

    /// <summary>
    /// Any type other than the special offer, including an unknown value, gets the starter pack
    /// color.
    /// </summary>
    public Color GetOfferColor()
    {
        if (type == eOfferType.OfferTypeSpecialOffer)
            return HexToColor(specialOfferColor);
        else
            return HexToColor(starterPackColor);
    }

    /// <summary>
    /// Reads three pairs of hex digits as red, green and blue with full opacity; "1a2b3c" gives 26,
    /// 43 and 60. A string shorter than six hex characters makes Substring or byte.Parse throw.
    /// </summary>
    Color HexToColor(string hex)
    {
        byte r = byte.Parse(hex.Substring(0, 2), System.Globalization.NumberStyles.HexNumber);
        byte g = byte.Parse(hex.Substring(2, 2), System.Globalization.NumberStyles.HexNumber);
        byte b = byte.Parse(hex.Substring(4, 2), System.Globalization.NumberStyles.HexNumber);

        return new Color32(r, g, b, 255);
    }

    /// <summary>
    /// The elapsed time is truncated before subtracting. With a 3600 timer loaded at Time.time 100,
    /// a call at 250.7 gives 3600 - 150 = 3450. The result goes negative once time runs out, and
    /// after a purchase it is never positive.
    /// </summary>
    public static int GetRemainingTime()
    {
        float timePassed = Time.time - timeReadedFromDatabase;
        return (offerTime - (int)timePassed);
    }

    public PRINOTRAProduct GetPaymentBundle()
    {
        return product;
    }

    void Awake()
    {
        itemsAtScene = new List<Animator>();
        ticksAtScene = new List<Animator>();
    }

    void Start()
    {
        // Without a loaded product the screen stays as laid out in the scene.
        if (product == null)
            return;

        DrawOfferDeppendingOnType();
        FillPaymentDetails();
        CreateItems();

    }

    void DrawOfferDeppendingOnType()
    {
        Color offerColor = GetOfferColor();

        buyButtonImage.color = offerColor;
        firstText.color = secondText.color = offerColor;
        btnContinue.GetComponent<Image>().color = offerColor;

        if (type == eOfferType.OfferTypeSpecialOffer)
        {
            backgroundImage.sprite = specialOfferSprite;
            discountPercentImage.gameObject.SetActive(true);
        }
        else
        {
            backgroundImage.sprite = StarterOfferSprite;

            // The starter pack title is replaced for only one franchise; the others keep the
            // scene's text.
            if (Services.instance.currentFranchise == Franchises.Barcelona)
            {
                //Cambiar con pack principiante
                firstText.text = "PACK";
                secondText.text = "PRINCIPIANTE";
            }
        }
    }

    void FillPaymentDetails()
    {
        newCost.text = product.GetLocalizedPrice();

        // The old price is worked back from the discounted one. Price 4.99 with discount 50 gives
        // 4.99 * 100 / 50 = 9.98, shown with two decimals and the currency code appended with no
        // space.
        oldCost.text = (product.Price * 100f / (100f - discount)).ToString("F2") + product.GetCurrencyCode();
       

        discountText.text = "- " + discount + "%";
    }

    void CreateItems()
    {
        // Positions start at 1, follow the JSON item order and feed each slot animator's position
        // parameter.
        int position = 1;
        foreach (OfferItem item in items)
        {
            CreateItemAtSpawnPoint(item,position);
            position++;
        }
    }

    private void CreateItemAtSpawnPoint(OfferItem item, int position)
    {
        
        Transform newItem;
        Animator parentAnimator;

        // Among non-player rewards, the second one (itemCount 1) reuses the item1 object already
        // in the scene, set up with true. Every other one is a new prefab instance set up with
        // false. Each gets its own copy of the uiPosition slot, parented beside the original.
        if (item.type != RewardTypes.Player)
        {
            if (itemCount == 1)
            {
                item1.gameObject.SetActive(true);
                item1.Setup(item, true);
                newItem = item1.transform;
            }
            else
            {
                OfferItemController go = Instantiate(offerItemPrefab);
                go.Setup(item, false);
                newItem = go.transform;       
            }
                
            itemCount++;
            parentAnimator = Instantiate(uiPosition);
            parentAnimator.transform.SetParent(uiPosition.transform.parent, false);
        }
        else
        {
            // Player rewards become a token built from card repository data, and they share the
            // single tokenPosition slot instead of a copy.
            TokenTextureController go = Instantiate(playerTokenPrefab);
            CardData card = CardRepository.GetCardData(item.idPlayer); 
            go.asignaTextura(item.idPlayer, card.Top, card.Bottom, card.Left, card.Right, card.Rarity, card.Shiny);
            go.SetColorBorder(User.GetFranchiseID());
            go.transform.SetParent(tokenPosition.transform, false);
            newItem = go.transform;
            parentAnimator = tokenPosition;
            
        }

        // Transform.Find searches only direct children, so every slot needs a child named
        // FloatingPosition or the next line throws.
        Transform floatingPosition = parentAnimator.transform.Find("FloatingPosition");
        floatingPosition.parent.gameObject.SetActive(true);

        newItem.SetParent(floatingPosition, false);

        // A single-reward offer is centered; otherwise the position number picks the slot.
        bool centered = items.Count <= 1;

        parentAnimator.gameObject.SetActive(true);
        parentAnimator.SetBool("centered", centered);
        parentAnimator.SetInteger("position", position);

        itemsAtScene.Add(parentAnimator);

        // A tick found in the slot is moved under the reward so it moves with it. Its animator is
        // kept for OfferHasBeenBought.
        Transform tick = floatingPosition.transform.Find("tick_starter");
        if (tick != null)
        {
            tick.transform.SetParent(newItem.transform);
            Animator animatorTick = tick.GetComponent<Animator>();
            ticksAtScene.Add(animatorTick);

            if (item.type == RewardTypes.Player)
            {
                animatorTick.SetBool("token", true);
            }

        }

        Animator floatingAnimator = floatingPosition.GetComponent<Animator>();
        if (item.type == RewardTypes.Player)
        {
            floatingAnimator.SetBool("token", true);
        }

        floatingAnimator.SetBool("play", true);

    }


    public void Buy()
    {
        Payments.instance.BuyProduct(product, BuyOfferRealMoneyCallback);
    }

    void BuyOfferRealMoneyCallback(PRINOTRAProduct product, JSONNode response)
    {
        // Rewards are granted before the bought animation and the flags change. Setting offerTime
        // to 0 keeps GetRemainingTime at zero or below from here on.
        GiveOfferItems();
        OfferHasBeenBought();
        bought = true;
        product = null;
        offerTime = 0;
    }

    public void ShowItems()
    {
        Animator selfAnimator = GetComponent<Animator>();
        selfAnimator.Play("ShowOfferItemsFromChest");

        foreach (Animator itemAnimator in itemsAtScene)
        {
            itemAnimator.gameObject.SetActive(true);
            itemAnimator.SetBool("play", true);
        }

    }

    public void OfferHasBeenBought()
    {

        Animator selfAnimator = GetComponent<Animator>();
        selfAnimator.Play("OfferBoughtAnimation");
        // The continue button appears, and every tick collected while the rewards were placed
        // starts playing.
        btnContinue.SetActive(true);

        foreach (Animator itemAnimator in ticksAtScene)
        {
            itemAnimator.SetBool("play", true);
        }

    }

    public void MakeFirstTokenSound()
    {
        SoundManager sm = SoundManager.instance;
        sm.PlayFx("Sounds/Offer/woosh");
    }

    public void MakeSecondTokenSoundIfNeeded()
    {
        // The second woosh plays only when the offer has two or more rewards.
        if (items.Count < 2)
            return;

        SoundManager sm = SoundManager.instance;
        sm.PlayFx("Sounds/Offer/woosh");
    }

    public void CloseOffer()
    {
        ReturnToHome();
    }

    public static bool IsOfferBought()
    {
        return bought;
    }

    /// <summary>
    /// Coins and packs add their amounts to the user's totals, players are added by id, and other
    /// reward types are skipped. It reads the static list, so it grants whatever the last LoadOffer
    /// parsed.
    /// </summary>
    public static void GiveOfferItems()
    {
        foreach (OfferItem a in items)
        {
            if (a.type == RewardTypes.Coins)
            {
                User.coins += a.amount;
            }
            else if (a.type == RewardTypes.Packs)
            {
                User.pendingPacks += a.amount;
            }
            else if (a.type == RewardTypes.Player)
            {
                User.instance.AddPlayer(a.idPlayer);
            }
        }
    }
}
