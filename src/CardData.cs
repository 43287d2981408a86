/// <summary>
/// One card: its attack values on the four sides, rarity (1 to 5), team and position. CardRepository
/// holds one instance per card id, and the player's collection keeps that same instance with the
/// number of copies owned and whether one of them is shiny.
/// </summary>
public class CardData {
    public int Id { get; private set; }
    public string Name { get; private set; }
    public int Rarity { get; private set; }
    public int Top { get; private set; }
    public int Bottom { get; private set; }
    public int Left { get; private set; }
    public int Right { get; private set; }
    public int TeamID { get; private set; }
    public string Position { get; private set; }
    public bool Shiny { get; private set; }

    int counter;

    public CardData(int id, string name, int counter, int rarity, int top, int bottom, int left, int right, bool isNew, string position, bool shiny, int teamID = 0) {
        Id = id;
        Name = name;
        this.counter = counter;
        Rarity = rarity;
        Top = top;
        Bottom = bottom;
        Left = left;
        Right = right;
        Position = position;
        Shiny = shiny;
        TeamID = teamID;
    }

    /// <summary>
    /// The sum of the four attack values; cards of one rarity are sorted by it.
    /// </summary>
    public int Power {
        get { return Top + Bottom + Left + Right; }
    }

    /// <summary>
    /// The copies owned.
    /// </summary>
    public int Counter {
        get { return counter; }
    }

    public void setCounter(int value) {
        counter = value;
    }

    public void IncreaseCounter() {
        counter++;
    }

    public void SetAsShiny() {
        Shiny = true;
    }
}
