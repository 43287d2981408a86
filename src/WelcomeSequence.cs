/*
 * Shows the welcome overlay on start; closing it finds the TutorialGameManager in the scene,
 * starts the tutorial match and ends the step.
 */
using UnityEngine;

public class WelcomeSequence : SequenceBase
{

    public GameObject welcomeOverlay;

    public override void StartSequence()
    {
        welcomeOverlay.SetActive(true);
    }

    public void ClosedOverlay()
    {
        TutorialGameManager gameManager = GameObject.FindObjectOfType<TutorialGameManager>();
        gameManager.StartMatchTutorial();
        Debug.Log("Ending sequence");
        EndSequence();
    }
}
