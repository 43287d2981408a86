using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The board of a match: a grid of cells where a played card becomes a token. A card captures each
/// neighbouring rival token whose facing side is lower than its own (a protected token cannot be
/// captured); every capture is a point for the player who made it. The match ends when the board is
/// full.
/// </summary>
public class BoardManager : MonoBehaviour {
    public int rows = 4;
    public int columns = 4;
    public float cellSize = 1.2f;
    public GameManager gameManager;
    public PlayerToken tokenPrefab;
    public GameObject userBorder;
    public GameObject rivalBorder;

    Cell[,] cells;
    readonly List<KeyValuePair<CardUI, Cell>> pendingCards = new List<KeyValuePair<CardUI, Cell>>();

    void Awake() {
        cells = new Cell[rows, columns];
        foreach (Cell cell in GetComponentsInChildren<Cell>(true)) {
            cells[cell.row, cell.column] = cell;
        }
        // A board without cells laid out in the scene makes its own.
        for (int r = 0; r < rows; r++) {
            for (int c = 0; c < columns; c++) {
                if (cells[r, c] == null) {
                    cells[r, c] = NewCell(r, c);
                }
            }
        }
    }

    Cell NewCell(int r, int c) {
        Cell cell = new GameObject("Cell " + r + "," + c).AddComponent<Cell>();
        cell.transform.SetParent(transform, false);
        cell.transform.localPosition = new Vector3(c * cellSize, r * cellSize, 0);
        cell.row = r;
        cell.column = c;
        cell.selectedHighlight = new GameObject("selectedHighlight");
        cell.selectedHighlight.transform.SetParent(cell.transform, false);
        cell.selectedHighlight.SetActive(false);
        return cell;
    }

    #region Cells
    /// <summary>
    /// Null outside the board.
    /// </summary>
    public Cell getCell(int row, int column) {
        if (row < 0 || row >= rows || column < 0 || column >= columns) {
            return null;
        }
        return cells[row, column];
    }

    public Cell getTopNeighbour(Cell cell) {
        return getCell(cell.row + 1, cell.column);
    }

    public Cell getBottomNeighbour(Cell cell) {
        return getCell(cell.row - 1, cell.column);
    }

    public Cell getLeftNeighbour(Cell cell) {
        return getCell(cell.row, cell.column - 1);
    }

    public Cell getRightNeighbour(Cell cell) {
        return getCell(cell.row, cell.column + 1);
    }

    public List<Cell> getNeighbours(Cell cell) {
        List<Cell> neighbours = new List<Cell>();
        foreach (Cell n in new[] { getTopNeighbour(cell), getBottomNeighbour(cell), getLeftNeighbour(cell), getRightNeighbour(cell) }) {
            if (n != null) {
                neighbours.Add(n);
            }
        }
        return neighbours;
    }

    /// <summary>
    /// A random free cell, null on a full board.
    /// </summary>
    public Cell getRandomEmptyCell() {
        List<Cell> empty = new List<Cell>();
        foreach (Cell cell in cells) {
            if (cell.getPlayerToken() == null) {
                empty.Add(cell);
            }
        }
        return empty.Count == 0 ? null : empty[Random.Range(0, empty.Count)];
    }

    /// <summary>
    /// Whether the player may drop a card on the cell.
    /// </summary>
    public virtual bool Accepts(Cell cell) {
        return true;
    }

    bool IsFull() {
        return getRandomEmptyCell() == null;
    }
    #endregion

    /// <summary>
    /// The border shows who plays first.
    /// </summary>
    public void SetInitialBorder(bool localUserStarts) {
        userBorder.SetActive(localUserStarts);
        rivalBorder.SetActive(!localUserStarts);
    }

    /// <summary>
    /// Plays the cards of the rival that arrived before the match started.
    /// </summary>
    public void PlayPendingCards() {
        List<KeyValuePair<CardUI, Cell>> pending = new List<KeyValuePair<CardUI, Cell>>(pendingCards);
        pendingCards.Clear();
        foreach (KeyValuePair<CardUI, Cell> play in pending) {
            PlayCard(play.Key, play.Value);
        }
    }

    /// <summary>
    /// Puts the card on the cell as a token of its owner and resolves the captures. A play out of its
    /// owner's turn, on a taken cell or without a card is ignored.
    /// </summary>
    public void PlayCard(CardUI card, Cell cell) {
        Player owner = card.GetOwner();
        if (!gameManager.gameStarted && owner != gameManager.userPlayer) {
            pendingCards.Add(new KeyValuePair<CardUI, Cell>(card, cell));
            return;
        }
        CardData data = card.getCardData();
        if (!gameManager.IsPlayerTurn(owner) || cell == null || cell.getPlayerToken() != null || data == null) {
            return;
        }
        bool local = owner == gameManager.userPlayer;
        if (local) {
            gameManager.PlayCard(card, cell);
        }

        PlayerToken token = Instantiate(tokenPrefab, transform);
        token.transform.position = card.transform.position;
        token.Init(data, null, owner);
        token.MoveTo(cell.transform.position);
        cell.SetPlayerToken(token);
        gameManager.PlayCardMovementSound();
        StartCoroutine(gameManager.PlayCardPlayedSound());

        int flips = 0;
        flips += Capture(token, getTopNeighbour(cell), data.Top, t => t.getBottomAttack(), "top", local);
        flips += Capture(token, getBottomNeighbour(cell), data.Bottom, t => t.getTopAttack(), "bottom", local);
        flips += Capture(token, getLeftNeighbour(cell), data.Left, t => t.getRightAttack(), "left", local);
        flips += Capture(token, getRightNeighbour(cell), data.Right, t => t.getLeftAttack(), "right", local);
        if (flips > 0) {
            owner.scorePoint(flips);
            token.ExpansiveWave();
        }
        gameManager.UpdateMatchStats(flips == 2, flips >= 3);
        gameManager.PlayPlayAnimations(flips, data.Rarity);

        owner.DestroyCard(card);

        if (IsFull()) {
            gameManager.ShowFinalScreen();
        }
        gameManager.EndTurn();
    }

    int Capture(PlayerToken attacker, Cell neighbour, int attack, System.Func<PlayerToken, int> defense, string side, bool local) {
        if (neighbour == null) {
            return 0;
        }
        PlayerToken defender = neighbour.getPlayerToken();
        if (defender == null || defender.isProtected || defender.owner == attacker.owner || attack <= defense(defender)) {
            return 0;
        }
        defender.owner = attacker.owner;
        defender.Flip(local);
        attacker.Highlight(side, !local);
        return 1;
    }
}
