/*
 * Picks the cell and card a computer opponent plays on the grid held by BoardManager, and can
 * suggest a cell for a player's card. Each card is scored twice on each empty cell.
 * CalculateOffensivePlayValue counts the neighbouring cards it would beat through MatchTwoCells.
 * CalculateDefensivePlayValue yields 0 or 1 from how the card's faces compare with
 * GetSecondWorseValue. Each score is weighted by attackValue or defenseValue, and the highest
 * wins. ChoosePlay also removes the chosen card from the hand and records its Id in
 * playedCardsByBot, so later calls skip that card.
 */
using System.Collections.Generic;
using UnityEngine;

public class BotAI : MonoBehaviour
{ 
    private int id;
    public BoardManager board;
    /// <summary>
    /// Ids of cards this bot has already played; ChoosePlay skips hand cards whose Id is listed and
    /// appends the Id of each card it plays.
    /// </summary>
    public List<int> playedCardsByBot;
    /// <summary>
    /// Weights for the two scores. With the defaults a single capture scores 1 × 1.5 = 1.5, above
    /// the best defensive score of 1 × 1.1 = 1.1, so any capture outranks a purely defensive
    /// placement.
    /// </summary>
    public float attackValue = 1.5f;
    public float defenseValue = 1.1f;
    

    /// <summary>
    /// Tries every unplayed card on every empty cell, then fills cdReturn and cellReturn and
    /// removes the chosen CardUI from hand, so the caller's list shrinks by one on each call.
    /// </summary>
    public virtual void ChoosePlay(List<CardUI> hand, out CardData cdReturn, out Cell cellReturn)
    {
        Cell cell = null;
        CardUI resultCard = null;
        // Starts at 0 and is compared with <=, so even a zero score is taken and on ties the card
        // and cell scanned last win; cell stays null only when no unplayed card meets an empty
        // cell.
        float maxPlayValue = 0;

        cdReturn = null;
        cellReturn = null;

        float actualPlayValue = 0;

        foreach (CardUI card in hand)
        {
            if (!playedCardsByBot.Contains(card.getCardData().Id))
            {
                for (int x = 0; x < board.rows; x++)
                {
                    for (int y = 0; y < board.columns; y++)
                    {
                        if (board.getCell(x, y).getPlayerToken() == null)
                        {
                            actualPlayValue = CalculateOffensivePlayValue(board.getCell(x, y), card) * attackValue;
                            if (maxPlayValue <= actualPlayValue)
                            {
                                maxPlayValue = actualPlayValue;
                                cell = board.getCell(x, y);
                                resultCard = card;
                            }

                            actualPlayValue = CalculateDefensivePlayValue(board.getCell(x, y), card) * defenseValue;
                            if (maxPlayValue <= actualPlayValue)
                            {
                                maxPlayValue = actualPlayValue;
                                cell = board.getCell(x, y);
                                resultCard = card;
                            }
                        }
                    }
                }
            }
        }

        // In this fallback the card is hand[0] whether or not its Id was played before, and the
        // cell comes from BoardManager rather than from this class's own getRandomEmptyCell.
        if (cell == null || ShouldMissPlay()) //no hay jugada ofensiva o defensiva, colocar random
        {
            cell = board.getRandomEmptyCell();
            resultCard = hand[0];
        }

        hand.Remove(resultCard);
        cdReturn = resultCard.getCardData();
        // The Id is recorded in the fallback case too, so a card taken from hand[0] is also
        // excluded from later scoring.
        playedCardsByBot.Add(cdReturn.Id);
        cellReturn = cell;

    }

    /// <summary>
    /// Returns false, so the fallback in ChoosePlay triggers only when no cell was scored.
    /// </summary>
    bool ShouldMissPlay()
    {
        return false;
    }


    /// Calcula la jugada ofensiva o defensiva con mayor valor del tablero para una carta, y 
    /// devuelve la celda donde colocarla
    public Cell choosePlayForUser(CardUI cd)
    {
        Cell res = null;
        // Unlike ChoosePlay, comparisons here use strict <, so a cell must score above 0 and ties
        // keep the first cell in row-then-column scan order; with no positive score the board's
        // random empty cell is returned.
        float maxPlayValue = 0;
        float actualPlayValue = 0;

        for (int x = 0; x < board.rows; x++)
        {
            for (int y = 0; y < board.columns; y++)
            {
                if(board.getCell(x, y).getPlayerToken() == null)
                {
                    actualPlayValue = CalculateOffensivePlayValue(board.getCell(x, y), cd)*attackValue;
                    if (maxPlayValue < actualPlayValue)
                    {
                        maxPlayValue = actualPlayValue;
                        res = board.getCell(x, y);
                    }

                    actualPlayValue = CalculateDefensivePlayValue(board.getCell(x, y), cd)*defenseValue;
                    if (maxPlayValue < actualPlayValue)
                    {
                        maxPlayValue = actualPlayValue;
                        res = board.getCell(x, y);
                    }
                }
                
            }
        }
        if (res == null)
        {
            res = board.getRandomEmptyCell();
        }
            

        return res;
    }

    /// <summary>
    /// Scans rows then columns and returns the first empty cell; when none is empty it returns the
    /// cell at row 3, column 3.
    /// </summary>
    public Cell getRandomEmptyCell()
    {
        for (int x = 0; x < board.rows; x++)
        {
            for (int y = 0; y < board.columns; y++)
            {
                if (board.getCell(x, y).getPlayerToken() == null)
                {
                    return board.getCell(x, y);
                }
            }
        }

        return board.getCell(3, 3);
    }
    /// <summary>
    /// Counts the cells from board.getNeighbours whose card the given card would beat if it were
    /// placed on c.
    /// </summary>
    protected int CalculateOffensivePlayValue(Cell c, CardUI card)
    {
        int result = 0;

        List<Cell> neighbours = board.getNeighbours(c);
        foreach (Cell cell in neighbours)
        {
            if (MatchTwoCells(card, c, cell))
            {
                result++;
            }
        }   
        return result;
    }



    /// <summary>
    /// Checks the faces in the order top, left, bottom, right against the card's second-lowest
    /// attack. A face counts when it is stronger than that value and points at an existing empty
    /// cell, or when it is no stronger and points at an occupied cell or off the board.
    /// </summary>
    protected virtual int CalculateDefensivePlayValue(Cell c, CardUI card)
    {
        int numUnprotectedFace = 0;

        // Example: top 6, left 3, bottom 3, right 8 give 3, so top and right are the strong faces
        // and left and bottom the weak ones.
        int worstAttackValue = GetSecondWorseValue(card);

        Cell neighbour = board.getTopNeighbour(c);

        if (card.getTopAttack() > worstAttackValue && neighbour != null && neighbour.getPlayerToken() == null)
        {
            //si no esta desprotegida
            numUnprotectedFace++;
        }


        if (card.getTopAttack() <= worstAttackValue)
        {
            if ((neighbour != null && neighbour.getPlayerToken() != null) || neighbour == null)
            {
                //si estamos protegidos o no existe la carta
                numUnprotectedFace++;
            }
        }


        neighbour = board.getLeftNeighbour(c);

        if (card.getLeftAttack() > worstAttackValue && neighbour != null && neighbour.getPlayerToken() == null)
        {
            //si no esta desprotegida
            numUnprotectedFace++;
        }

        if (card.getLeftAttack() <= worstAttackValue)
        {
            if ((neighbour != null && neighbour.getPlayerToken() != null) || neighbour == null)
            {
                //si estamos protegidos o no existe la carta
                numUnprotectedFace++;
            }
        }

        neighbour = board.getBottomNeighbour(c);

        if (card.getBottomAttack() > worstAttackValue && neighbour != null && neighbour.getPlayerToken() == null)
        {
            //si no esta desprotegida
            numUnprotectedFace++;
        }

        if (card.getBottomAttack() <= worstAttackValue)
        {
            if ((neighbour != null && neighbour.getPlayerToken() != null) || neighbour == null)
            {
                //si estamos protegidos o no existe la carta
                numUnprotectedFace++;
            }
        }

        neighbour = board.getRightNeighbour(c);

        if (card.getRightAttack() > worstAttackValue && neighbour != null && neighbour.getPlayerToken() == null)
        {
            //si no esta desprotegida
            numUnprotectedFace++;
        }


        if (card.getRightAttack() <= worstAttackValue)
        {
            if ((neighbour != null && neighbour.getPlayerToken() != null) || neighbour == null)
            {
                //si estamos protegidos o no existe la carta
                numUnprotectedFace++;
            }
        }

        // Integer division: the result is 1 only when all four faces count and 0 otherwise, so a
        // defensive score is either 0 or defenseValue.
        return (numUnprotectedFace / 4);

    }

    /// <summary>
    /// Returns the lowest of the four attacks after setting aside one occurrence of the minimum, so
    /// a tied minimum comes back as is. Example: bottom 2, top 5, left 2, right 7 give Pos 0 in the
    /// first pass, and the second pass finds left's 2.
    /// </summary>
    public int GetSecondWorseValue(CardUI c)
    {
        // Both searches start at 9, so values of 9 or more are never picked; if the three
        // remaining attacks are all 9 or higher, 9 is returned.
        int minValue = 9;
        int aux = 9;
        int Pos = 0;

        // Strict > keeps the first of equal minima in the order bottom, top, left, right, which
        // decides which face Pos excludes.
        if (aux > c.getBottomAttack())
        {
            aux = c.getBottomAttack();
            Pos = 0;
        }
        if (aux > c.getTopAttack())
        {
            aux = c.getTopAttack();
            Pos = 1;
        }
        if (aux > c.getLeftAttack())
        {
            aux = c.getLeftAttack();
            Pos = 2;
        }
        if (aux > c.getRightAttack())
        {
            aux = c.getRightAttack();
            Pos = 3;
        }

        if (minValue > c.getBottomAttack() && Pos != 0)
        {
            minValue = c.getBottomAttack();
        }
        if (minValue > c.getTopAttack() && Pos != 1)
        {
            minValue = c.getTopAttack();
        }
        if (minValue > c.getLeftAttack() && Pos != 2)
        {
            minValue = c.getLeftAttack();
        }
        if (minValue > c.getRightAttack() && Pos != 3)
        {
            minValue = c.getRightAttack();
        }
        return minValue;

    }

    /// <summary>
    /// Returns false for an empty defender cell, a protected token, or a token whose owner equals
    /// the attacker's. Otherwise it compares the attacker's face toward the defender with the
    /// defender's opposite face, and only a strictly higher attack wins.
    /// </summary>
    public bool MatchTwoCells(CardUI attacker, Cell attackerCell, Cell defender)
    {
        if (defender.getPlayerToken() == null) //no hay carta en la celda defensora
        {
            return false;
        }
        
        if (defender.getPlayerToken().isProtected) //la carta defensora esta bloqueada
            return false;

        if (defender.getPlayerToken().owner.Equals(attacker.GetOwner()))//hay ficha pero es del mismo jugador
        {
            return false;
        }

        //hay ficha y no es del mismo jugador
        if (attackerCell.row < defender.row) //Ofensiva por arriba
        {
            return attacker.getTopAttack() > defender.getPlayerToken().getBottomAttack();
        }
        else if (attackerCell.row > defender.row) //Ofensiva por abajo
        {
            return attacker.getBottomAttack() > defender.getPlayerToken().getTopAttack();
        }
        else if (attackerCell.column < defender.column) //Ofensiva por la derecha
        {
            return attacker.getRightAttack() > defender.getPlayerToken().getLeftAttack();
        }
        else if (attackerCell.column > defender.column) //izq
        {
            return attacker.getLeftAttack() > defender.getPlayerToken().getRightAttack();
        }
        // Reached only when both cells share row and column, that is, when they are the same cell.
        return true;
    }
}
