/*
 * Presents the hand of cards. One second after start it shows the overlay, and a second later it
 * moves the cards into a tutorial position. It then glows them for 2.8 seconds before switching
 * the glow to card 4's skill. Closing the overlay hides it, and after one second the cards move
 * back and both glows are removed; EndSequence runs one second after that.
 */
using UnityEngine;
using System.Collections;

public class HandSequence : SequenceBase
{
    public TutorialHandManager handManager;

    public GameObject handOverlayObject, darkBackground;

    public override void StartSequence()
    {
        Debug.Log("Im the Hand Sequence");
        StartCoroutine(StartHandAnimation());
    }

    public void ClosedOverlay()
    {
        handOverlayObject.SetActive(false);
        darkBackground.SetActive(false);
        StartCoroutine(FinishHandAnimation());
    }

    IEnumerator StartHandAnimation()
    {
        yield return new WaitForSeconds(1f);
        handOverlayObject.SetActive(true);
        darkBackground.SetActive(true);
        yield return new WaitForSeconds(1f);
        handManager.MoveCardsToTutorialPosition();
        yield return new WaitForSeconds(0.8f);
        handManager.GlowCardsInHand();
        yield return new WaitForSeconds(2.8f);
        handManager.DisableGlowCardsInHand();
        handManager.GlowCardSkill(4);
    }

    IEnumerator FinishHandAnimation()
    {
        yield return new WaitForSeconds(1f);
        handManager.MoveCardsToHand();
        handManager.DisableGlowCardsInHand();
        handManager.DisableGlowCardSkill(4);
        yield return new WaitForSeconds(1f);
        EndSequence();
    }
}
