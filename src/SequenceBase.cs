/*
 * Base for tutorial steps: subclasses implement StartSequence and call EndSequence when done,
 * which hides the hand animation object and asks the TutorialSequenceManager for the next step.
 * BotSecondPlaySequence sets a game-manager flag, has the remote player play, and on Finish marks
 * the sequences finished.
 */
using UnityEngine;

public abstract class SequenceBase : MonoBehaviour
{

    private TutorialSequenceManager sequenceManager;
	
	private GameObject mano;

    public abstract void StartSequence();

    void Start()
    {
        // sequenceManager is found only here, so EndSequence called before Start has run would
        // dereference null.
        sequenceManager = GameObject.FindObjectOfType<TutorialSequenceManager>();
    }

    /*
     * Ends the current sequence and calls for the next available sequence
     */
    public void EndSequence()
    {
		
		mano = GameObject.Find("TutorialHandDragDropAnimation");
			
		if(mano != null)
		{
			mano.SetActive(false);
		}
        Debug.Log("Sequence ended");
        sequenceManager.StartNextSequence();
    }
}

public class BotSecondPlaySequence : SequenceBase
{
    public TutorialGameManager gameManager;

    public override void StartSequence()
    {
        Debug.Log("Im the Bot Second Play Sequence");
        gameManager.isBotSecondPlaySequence = true;
        gameManager.remotePlayer.PlayCard();
    }

    public void Finish()
    {
        gameManager.isBotSecondPlaySequence = false;
        gameManager.SetAsSequencesFinished();
        EndSequence();
    }
}
