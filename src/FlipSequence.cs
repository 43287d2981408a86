/*
 * The remote player plays a card first, and three seconds later only hand card 3 is selectable,
 * board cell (0,2) is selected and the hand sprite plays its flip animation. FinishedPlayingCard
 * unselects the cell, hides the sprite and shows the overlay. ClosedOverlay resets the time scale
 * and isFlipSequence, then calls DrawCardAnimated(2.5f), unblocks all cards and calls EndSequence.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class FlipSequence : SequenceBase
{

    public TutorialHandManager handManager;
    public TutorialGameManager gameManager;
    public TutorialBoardManager boardManager;

    public GameObject drawOverlayObject, darkBackground;
    public GameObject handSpriteObject;
    public GameObject celda;

    private bool  encendida;

    Cell objectiveCell;

    public override void StartSequence()
    {
        Debug.Log("Im the Flip Sequence");
        objectiveCell = boardManager.getCell(0, 2);
        StartCoroutine(StartFlipAnimation());
    }

    public void ClosedOverlay()
    {
        // Restores normal game speed; with timeScale at 0, the WaitForSeconds delays in these
        // sequences would not advance, since they run on scaled time.
        Time.timeScale = 1;      
        gameManager.isFlipSequence = false;
        drawOverlayObject.SetActive(false);       
        FinishFlipSequence();
    }

    IEnumerator StartFlipAnimation()
    {
        gameManager.isFlipSequence = true;
        gameManager.remotePlayer.PlayCard();
        // While encendida is true, Update reactivates the celda object every frame, so it stays on
        // even if something else hides it until FinishedPlayingCard clears the flag.
        encendida = true;
       
        yield return new WaitForSeconds(3f);
        handManager.BlockSelectionExceptCard(3);
        boardManager.SetSelectedCell(objectiveCell);
        ReactivateHandSprite();
    }

    void FinishFlipSequence()
    {
        gameManager.isFlipSequence = false;
        handManager.DrawCardAnimated(2.5f);
        handManager.UnBlockSelectionAllCards();
        EndSequence();        
    }

    public void FinishedPlayingCard()
    {
        objectiveCell.SetUnselected();
        handSpriteObject.SetActive(false);
        drawOverlayObject.SetActive(true);
        encendida = false;

    }

    private void StopGame()
    {
        Time.timeScale = 0;
    }

    public void ReactivateHandSprite()
    {
        handSpriteObject.SetActive(true);
        handSpriteObject.GetComponent<Animator>().SetTrigger("StartFlipSecuence");
    }

    public void DisableHandSprite()
    {
    }
    void Update()
    {

        if (encendida)
        {
            celda.SetActive(true);
        }
    }
}
