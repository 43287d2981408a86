/*
 * Shows a draw step: 0.8 seconds after StartSequence it animates a card draw, shows the overlay
 * over a dark background and blocks every hand card; ClosedOverlay hides both and calls
 * EndSequence.
 */
using UnityEngine;
using System.Collections;

public class DrawSequence : SequenceBase
{
    public TutorialHandManager handManager;

    public GameObject drawOverlayObject, darkBackground;

    public override void StartSequence()
    {
        Debug.Log("Im the Draw Sequence");
        StartCoroutine(StartDrawAnimation());
    }

    public void ClosedOverlay()
    {
        drawOverlayObject.SetActive(false);
        darkBackground.SetActive(false);
        EndSequence();
    }

    IEnumerator StartDrawAnimation()
    {
        yield return new WaitForSeconds(0.8f);
        handManager.DrawCardAnimated(0);
        drawOverlayObject.SetActive(true);
        darkBackground.SetActive(true);
        handManager.BlockSelectionAllCards();
    }
}
