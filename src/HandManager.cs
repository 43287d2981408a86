/*
 * Keeps the player's hand as a fixed row of slots, one per entry in handPositions, each holding a
 * CardUI or null. A draw finds the first empty slot, spawns a card at initialPosition, fills it
 * from the user player's deck and binds it to that slot's position. The card then enters either at
 * once or, when animated, after a delay with a flip. Destroying a played card frees its slot,
 * shifts later cards left and schedules a replacement draw.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HandManager : MonoBehaviour
{
    public const float standardDrawDelay = 2.5f;

    public CardUI cardPrefab;
    public GameManager gameManager;
    public RectTransform[] handPositions;
    public RectTransform initialPosition;

    protected List<CardUI> cards;
    protected bool _Primera_carta_robada;
    /// <summary>
    /// Shared by every hand; PlayerToken.ShowCard reads it and skips card previews while a drag is
    /// in progress.
    /// </summary>
    public static bool isDraggingCard = false;
    public SoundGameManager sound;
    // Use this for initialization
    void Awake()
    {
        // Pre-filled with nulls so cards.Count always equals handPositions.Length and slot i
        // always maps to handPositions[i].
        cards = new List<CardUI>();
        for (int i = 0; i < handPositions.Length; i++)
        {
            cards.Add(null);
        }
    }
    // Update is called once per frame
    void Update()
    {
        // The opening deal runs once. On the first frame the game has started, or at once when no
        // GameManager is set, one card enters without a flip, and the flag stops any repeat.
        if (!_Primera_carta_robada)
        {
            if(gameManager == null || gameManager.gameStarted)
            {
                if(sound != null)
                {
                    sound.PlayFx("RepartirCartas", 0.2f);
                }
                DrawCardToHand();
                _Primera_carta_robada = true;
            }
        }
    }

    public RectTransform CalculateCardHandPosition(int i)
    {
        return handPositions[i];
    }

    protected int FindFirstEmptySlot()
    {
        for(int i = 0; i < cards.Count; i++)
        {
            if(cards[i] == null)
            {
                return i;
            }
        }
        return -1;
    }

    /**
     * Returns slot index. If no slot found return -1
     **/
    private int GetSlotAndDrawCardFirstStep()
    {
        int slot = FindFirstEmptySlot();
        if(slot < 0)
        {
            return -1;
        }
        cards[slot] = InstanciarCarta();

        // When gameManager is null the card is still spawned and placed, but Init is skipped, so
        // it gets no deck data.
        if (gameManager != null)
        {
            cards[slot].Init(gameManager.userPlayer, gameManager.userPlayer.DrawCard(), 0);
        }
        cards[slot].InitIngameData(gameManager, this, CalculateCardHandPosition(slot));
        return slot;
    }

    public void DrawCardAnimated(float delay = 2.5f)
    {
        int slot = GetSlotAndDrawCardFirstStep();
        if(slot < 0)
        {
            return;
        }
        // Scale is set before the delay. The flip-in only runs if the game has not ended by the
        // time the delay expires.
        cards[slot].transform.localScale = Vector3.one;
        StartCoroutine(InitDrawAnim(cards[slot], delay));
    }


    public void DrawCardToHand()
    {
       int slot = GetSlotAndDrawCardFirstStep();
       if (slot < 0)
       {
            return;
       }
        cards[slot].StartEntradaSinFlip();
    }


    protected CardUI InstanciarCarta()
    {
        CardUI card = Instantiate(this.cardPrefab);
        card.transform.SetParent(transform);
        card.GetComponent<RectTransform>().position = initialPosition.position;

        return card;
    }

    IEnumerator InitDrawAnim(CardUI card, float delay)
    {
        yield return new WaitForSeconds(delay);
        if (gameManager == null || !gameManager.gameEnded)
        {
            card.StartEntradaConFlip();
            if (sound != null)
            {
                sound.PlayFx("robo", 0.1f);
            }
        }
    }

    public virtual void DestroyCard(CardUI c)
    {
        for(int i = 0; i < cards.Count; i++)
        {
            if(cards[i].Equals(c))
            {
                Destroy(c.gameObject);
                cards[i] = null;
                break;
            }
        }
        // Even when c is not in the hand, the hand is still compacted and a replacement draw is
        // still scheduled.
        ReorderHand();
        DrawCardAnimated(standardDrawDelay);
    }

    /// <summary>
    /// A single forward pass that moves a card into an empty slot directly to its left, at most one
    /// step per card. Example: destroying B in [A, B, C] gives [A, null, C]; at i = 2, C moves to
    /// slot 1 and is sent to handPositions[1], leaving [A, C, null] for the next draw.
    /// </summary>
    public void ReorderHand()
    {
        for(int i = 1; i < cards.Count; i++)
        {
            if(cards[i-1] == null && cards[i])
            {
                cards[i-1] = cards[i];
                cards[i-1].InitIngameData(gameManager, this, CalculateCardHandPosition(i - 1));
                cards[i-1].MoveToHand();
                cards[i] = null;
            }
        }
    }

    public CardUI GetRandomCard()
    {
        return cards[0];
    }
}
