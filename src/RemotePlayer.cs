/*
 * Represents the opponent, either networked or a bot. LoadLineUp builds the deck from a received
 * list of card ids, or else from random cards whose rarity mix copies the user's lineup, capped by
 * league limits; it then deals five cards. Networked moves arrive through PlayRemotely. A bot
 * plays through PrepareNextHandToPlay, which schedules PlayCard after a random delay; PlayCard
 * asks the AI for a card and a cell, passes the card through ComprobarCarta and refills the hand.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public class RemotePlayer : Player
{

    public GameObject cardPrefab;

    public BotAI ai;

    public static string RemoteName;

    public bool playAsBot;

    protected GameManager gameManager;

    private float initialWaitTime;

    private string lineup;

    private Dictionary<int, CardData> lineUpCards;

    private List<CardUI> handCards;

    /// <summary>
    /// Counts the cards of rarity 4 or higher that ComprobarCarta has let through; the swap rule
    /// there depends on it.
    /// </summary>
    public int rareza4;



    // Use this for initialization
    void Start()
    {
        gameManager = GameManager.instance;
        lineUpCards = new Dictionary<int, CardData>();
        handCards = new List<CardUI>();
        initialWaitTime = 4.0f;
        DoStart();
    }

    public void PrepareNextHandToPlay()
    {
        if (!playAsBot || !gameManager.IsPlayerTurn(this))
        {
            return;
        }
        Invoke("PlayCard", GetWaitingTime());
    }

    protected virtual float GetWaitingTime()
    {
        // The delay is the base plus up to 1.5 times the base, so with 4 seconds it falls between
        // 4 and 10 seconds.
        return initialWaitTime + UnityEngine.Random.value * (initialWaitTime * 1.5f);
    }


    private void DrawInitialCards()
    {
        // An empty deck deals nothing. Otherwise five cards are created under this object, each
        // filled by DrawCard, and kept as the hand.
        if (remainingLineUpCards.Count <= 0)
        {
            return;
        }

        for (int i = 0; i < 5; i++)
        {
            GameObject drawnCard = Instantiate(cardPrefab, transform.position, Quaternion.identity);
            drawnCard.transform.SetParent(gameObject.transform);
            CardUI cardUIDrawn = drawnCard.GetComponent<CardUI>();
            cardUIDrawn.Init(this, DrawCard(), 0);

            handCards.Add(cardUIDrawn);
        }



    }

    public virtual void StartBot()
    {
        playAsBot = true;
        if (SceneManager.GetActiveScene().name != "Tutorial") AnalyticsPRINOTRA.Event_Begin_Game_with_bot();

    }



    /// <summary>
    /// Bot turn: the AI picks a card from the hand and a cell, the card may be swapped by
    /// ComprobarCarta, then a new card is drawn. A bot turn is scheduled twice (GameManager's
    /// CheckLocalUserTurn and CheckBotTurn), so the later call, out of turn, plays nothing.
    /// </summary>
    public virtual void PlayCard()
    {
        if (!gameManager.IsPlayerTurn(this)) return;
        Debug.LogWarning("PLAYCARD");

        GameObject cardToPlay = Instantiate(cardPrefab, transform.position, Quaternion.identity);
        cardToPlay.transform.SetParent(transform);
        CardUI cardUIToPlay = cardToPlay.GetComponent<CardUI>();

        CardData cardToPlayData = null;
        Cell cellChosen = null;

        //Metodo de bot que calcula la mejor casilla donde poner la carta con mejores efectos y devuelve tanto CD como carta
        List<CardUI> hand = new List<CardUI>(handCards);
        // The copy taken before the choice lets the code find whichever card is missing from
        // handCards afterwards.
        ai.ChoosePlay(handCards, out cardToPlayData, out cellChosen);




        // The played card is a new instance. ComprobarCarta may hand back a different card from
        // the one the AI picked.
        cardUIToPlay.Init(this, ComprobarCarta(cardToPlayData), 0);

        gameManager.GetBoardManager().PlayCard(cardUIToPlay, cellChosen);

        // The drawn card takes the place of the chosen one in the hand, as the played object goes with the play.
        CardUI cardUI = hand.Find(card => !handCards.Contains(card));
        cardUI.Init(this, DrawCard(), 0);
        handCards.Add(cardUI);



    }

    public void PlayRemotely(int id, int i, int j, int top, int left, int bottom, int right, bool shiny)
    {
        CardData cardData = CardRepository.GetCardData(id);
        // Name, rarity and position come from the repository. The four side values and the shiny
        // flag come from the message, and the level is fixed at 1.
        CardData cd = new CardData(id, cardData.Name, 1, cardData.Rarity, top, bottom, left, right, false, cardData.Position, shiny);
        Cell cell = gameManager.board.getCell(i, j);

        GameObject cardPrefabInstance = Instantiate(cardPrefab, transform.position, Quaternion.identity);
        cardPrefabInstance.transform.SetParent(transform);
        CardUI card = cardPrefabInstance.GetComponent<CardUI>();

        card.Init(this, cd, 0);


        gameManager.GetBoardManager().PlayCard(card, cell);
    }

    /// <summary>
    /// Rows of comma-separated limits, one row per league range. In LoadLineUp, entry k-1 of a row
    /// caps how many cards of rarity k the bot gets, for rarities 1 to 4.
    /// </summary>
    public string[] inicializarLimites()
    {
        string[] a = new string[7];
        a[0] = "17,1,0,0,1,0";
        a[1] = "17,2,1,0,1,0";
        a[2] = "17,5,3,1,0,0";
        a[3] = "17,10,6,2,1,1";
        a[4] = "17,17,10,5,1,2";
        a[5] = "17,17,14,10,1,3";
        a[6] = "17,17,17,17,0,3";
        return a;
    }

    /// <summary>
    /// Maps a league to a row number, from 1 for leagues 18-20 down to 7 for leagues 0-2; league 9
    /// gives 4. Leagues outside 0-20 give 0.
    /// </summary>
    public int calculateLeagueRange(int league)
    {
        int rangeLeague = 0;

        if (league <= 20 && league >= 18)
        {
            rangeLeague = 1;
        }
        else if (league <= 17 && league >= 15)
        {
            rangeLeague = 2;
        }
        else if (league <= 14 && league >= 12)
        {
            rangeLeague = 3;
        }
        else if (league <= 11 && league >= 8)
        {
            rangeLeague = 4;
        }
        else if (league <= 7 && league >= 5)
        {
            rangeLeague = 5;
        }
        else if (league <= 4 && league >= 3)
        {
            rangeLeague = 6;
        }
        else if (league <= 2 && league >= 0)
        {
            rangeLeague = 7;
        }
        return rangeLeague;
    }

    public override void LoadLineUp()
    {

        if (lineup != null)
        {
            string[] cards = lineup.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            foreach (string s in cards)
            {
                CardData cd = CardRepository.GetCardData(int.Parse(s));
                lineUpCards.Add(cd.Id, cd);
            }

        }
        else
        {
            int[] rarityEnemies = new int[5];

            string[] limitEnemies, limits;
            string[] lmtEnemies = new string[] { "," };
            limitEnemies = inicializarLimites();


            int range = calculateLeagueRange(User.league);
            limits = limitEnemies[range - 1].Split(lmtEnemies, StringSplitOptions.RemoveEmptyEntries);

            // Counts the user's cards by rarity, counting rarity 5 as 4, so the bot mirrors that
            // mix.
            foreach (KeyValuePair<int, CardData> cdS in User.lineUpCards)
            {
                int rareza = cdS.Value.Rarity;
                if (rareza == 5) { rareza = 4; }
                rarityEnemies[rareza]++;
            }

            int n;

            CardData cd1;
            int suma = 0;
            for (int i = 4; i >= 1; i--)
            {
                int currenRarity = rarityEnemies[i];

                // Working from rarity 4 down, any count above the limit moves to the next lower
                // rarity. With a limit of 1 and 3 such cards, 1 is kept and 2 are added to the
                // rarity below.
                if (currenRarity > int.Parse(limits[i - 1]))
                {
                    suma = currenRarity - int.Parse(limits[i - 1]);
                    currenRarity = int.Parse(limits[i - 1]);

                    rarityEnemies[i - 1] = rarityEnemies[i - 1] + suma;

                }

                for (int cardPerRarity = 0; cardPerRarity < currenRarity; cardPerRarity++)
                {
                    n = CardRepository.GetCardByRarity(i);

                    if (!lineUpCards.TryGetValue(n, out cd1))
                    {
                        CardData cd = CardRepository.GetCardData(n);
                        lineUpCards.Add(cd.Id, cd);
                    }
                    else
                    {
                        // A repeated id is skipped and the slot is retried, so each id appears at
                        // most once.
                        cardPerRarity--;
                    }
                }



            }
        }



        remainingLineUpCards = new Dictionary<int, CardData>(lineUpCards);

        DrawInitialCards();


    }

    public void SetLineUp(string newLineUp)
    {
        lineup = newLineUp;
    }

    public CardData ComprobarCarta(CardData cd)
    {
        Debug.LogWarning("COMPRUEBA CARTA");
        // In tournament matches, once two cards of rarity 4 or higher have gone through, any
        // further such card is replaced by CardRepository.cards at a random index from 151 to 248.
        // Otherwise the card is kept and counted.
        if (cd.Rarity >= 4 && rareza4 >= 2 && PhotonManager.isTournamentMatch)
        {
            Debug.LogWarning("CAMBIA CARTA");

            System.Random r = new System.Random();
            int rNum = r.Next(151, 249);

            return CardRepository.cards[rNum];
        }
        else
        {
            Debug.LogWarning("NO CAMBIA CARTA");

            if (cd.Rarity >= 4)
            {
                rareza4 = rareza4 + 1;
            }

            return cd;
        }
    }
}
