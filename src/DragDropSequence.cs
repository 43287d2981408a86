/*
 * Points the player at board cell (1,1) with only hand card 3 selectable, then shows an overlay
 * once a card is played. StartSequence picks the cell and, one second later, shows the hand
 * sprite, selects the cell and blocks every other card. FinishedPlayingCard unselects the cell and
 * shows the overlay a second later. ClosedOverlay clears the selection, unblocks all cards and
 * calls EndSequence. isDragDropSequence on the game manager is true from setup until that close.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DragDropSequence : SequenceBase
{
    public TutorialHandManager handManager;
    public TutorialBoardManager boardManager;
    public TutorialGameManager gameManager;

    public GameObject protectedOverlayObject, darkBackground;

    private Cell objectiveCell;

    public GameObject handSpriteObject;

    public override void StartSequence()
    {
        Debug.Log("Im the Drag and drop Sequence");
        objectiveCell = boardManager.getCell(1, 1);
        StartCoroutine(StartDragDropAnimation());
    }

    public void ClosedOverlay()
    {
        darkBackground.SetActive(false);
        protectedOverlayObject.SetActive(false);
        gameManager.isDragDropSequence = false;
        boardManager.ClearSelectedCell();
        handManager.UnBlockSelectionAllCards();
        EndSequence();
    }

    IEnumerator StartDragDropAnimation()
    {
        yield return new WaitForSeconds(1f);
		handSpriteObject.SetActive (true);
        boardManager.SetSelectedCell(objectiveCell);
        gameManager.gameStarted = true;
        gameManager.isDragDropSequence = true;
        handManager.BlockSelectionExceptCard(3);
    }

    public void ReactivateHandSprite()
    {
        handSpriteObject.SetActive(true);
    }

    public void DisableHandSprite()
    {
        handSpriteObject.SetActive(false);
    }

    public void FinishedPlayingCard()
    {
        // objectiveCell is assigned only in StartSequence, so this call depends on that having run
        // first.
        objectiveCell.SetUnselected();
        StartCoroutine(ShowProtected());
        DisableHandSprite();
    }

    IEnumerator ShowProtected()
    {
        yield return new WaitForSeconds(1f);
        darkBackground.SetActive(true);
        protectedOverlayObject.SetActive(true);
    }

}
