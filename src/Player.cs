/*
 * A base player for a match holds the score, profile data and the lineup of cards still available
 * to draw, keyed by card Id. LoadLineUp fills that lineup in subclasses and runs from Start, or
 * again through DoStart. DrawCard then takes a random card out of the lineup, so no card is drawn
 * twice.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class Player : MonoBehaviour {
    public const int MAX_DIVISION = 20;

    public int score = 0;

    protected Dictionary<int, CardData> remainingLineUpCards;

    public int afkPlayCounter;

    private int teamID;
    private int division;
    private string username;
    private string facebookID;
    private string userID;
    private Sprite sprite;
    // One generator for every draw: generators made in the same clock tick give the same numbers.
    private static System.Random rand = new System.Random();

    void Start () {
        LoadLineUp();
	}

    public virtual void DestroyCard(CardUI c)
    {
        Destroy(c.gameObject);
    }

    public int scorePoint(int x=1)
    {
        score += x;
        return score;
    }

    public int getScore()
    {
        return score;
    }

    public void DoStart()
    {
        Start();
    }

    public virtual CardData DrawCard()
    {
        CardData newCard = GetRandomCard();
        if (newCard == null)
        {
            return null;
        }
        // Removing the card by Id keeps it from being drawn again. Once the lineup is empty,
        // DrawCard returns null.
        remainingLineUpCards.Remove(newCard.Id);
        return newCard;
    }

    protected virtual CardData GetRandomCard() {
        if(remainingLineUpCards.Count <= 0)
        {
            return null;
        }
        List<CardData> cards = remainingLineUpCards.Values.ToList();
        int count = remainingLineUpCards.Count;
        // Next(count) yields 0 to count - 1, so every remaining card is equally likely.
        return cards[rand.Next(count)];
    }

    public virtual void LoadLineUp()
    {

    }
    public virtual void PlayAFK()
    {

    }

    public int GetTeamID() {
        return teamID;
    }

    public void SetTeamID(int newTeamID) {
        teamID = newTeamID;
    }

    public int GetDivision() {
        // Values above MAX_DIVISION are reported as 20, while the stored value is left untouched.
        if (division > MAX_DIVISION) {
            return MAX_DIVISION;
        }
        return division;
    }

    public void SetDivision(int newDivision) {
        division = newDivision;
    }

    public string GetUsername() {
        if(username == null) {
            return string.Empty;
        }
        return username;
    }

    public void SetUsername(string newUsername) {
        username = newUsername;
    }

    public string GetFacebookID() {
        if(facebookID == null) {
            return string.Empty;
        }
        return facebookID;
    }

    public void SetFacebookID(string id) {
        facebookID = id;
    }

    public void SetUserID(string newUserID) {
        userID = newUserID;
    }

    public string GetUserID() {
        return userID;
    }
    public bool IsBot() {
        return this.userID == "0";
    }
    private void LoadRandomImage() {
        // The image is picked once and cached, so a bot keeps the same picture for the life of
        // this object.
        if (sprite != null) {
            return;
        }

        int imageID = UnityEngine.Random.Range(1, 7); //range is exclusive
        string fileName = "Bots/Bot_" + imageID;
        Texture2D texture = Resources.Load(fileName) as Texture2D;
        // Falls back to the default texture when the numbered one isn't found in Resources.
        if(texture == null) {
            texture = Resources.Load("Bots/default") as Texture2D;
        }
        float height = texture.height;
        float width = texture.width;
        // Uses the whole texture, a centred pivot and one pixel per unit.
        sprite = Sprite.Create(texture, new Rect(0, 0, width, height), new Vector2(0.5f, 0.5f), 1.0f);
    }


    public Sprite GetSprite() {
        // Only bots get a sprite; other players get null.
        if (!IsBot()) {
            return null;
        }
        LoadRandomImage();
        return sprite;
    }
}
