/*
 * Steps a five-phase tutorial, showing one phase object at a time and recording each step in
 * analytics. Start shows phase one; each later Phase method hides the previous object and shows
 * its own, so they must be called in order for only one to stay visible. Finish hides phase five,
 * resets phase to 0 and deletes the "SelectionTutorial" preference.
 */
using UnityEngine;

public class SelectionTutorial : MonoBehaviour
{
    public GameObject phaseOne;     
    public GameObject phaseTwo;   
    public GameObject phaseThree;
    public GameObject phaseFour; 
    public GameObject phaseFive;
    public int phase;

    void Start ()
    {
		PhaseOne();
    }

    void PhaseOne()
    {
        phaseOne.SetActive(true);
        phase = 1;
        AnalyticsPRINOTRA.Event_Finish_Tutorial_Step("Fase 8");
    }

    public void PhaseTwo()
    {
        phaseOne.SetActive(false);
        phaseTwo.SetActive(true);
        phase = 2;
        AnalyticsPRINOTRA.Event_Finish_Tutorial_Step("Fase 9");
    }

    public void PhaseThree()
    {
        phaseTwo.SetActive(false);
        phaseThree.SetActive(true);
        phase = 3;
        AnalyticsPRINOTRA.Event_Finish_Tutorial_Step("Fase 10");
    }

    public void PhaseFour()
    {
        phaseThree.SetActive(false);
        phaseFour.SetActive(true);
        phase = 4;
        AnalyticsPRINOTRA.Event_Finish_Tutorial_Step("Fase 11");
    }

    public void PhaseFive()
    {
        phaseFour.SetActive(false);
        phaseFive.SetActive(true);
        phase = 5;
        AnalyticsPRINOTRA.Event_Finish_Tutorial_Step("Fase 12");
    }

    public void Finish(bool goHome)
    {
        phaseFive.SetActive(false);
        phase = 0;
        PlayerPrefs.DeleteKey("SelectionTutorial");
        AnalyticsPRINOTRA.Event_Finish_Tutorial_Step("Fase 13 Final");
        // Going home pauses Photon's message queue before albumController loads the main menu.
        if (goHome)
        {
            PhotonNetwork.isMessageQueueRunning = false;
            albumController.instance.GoMainMenu();
        }
    }
}
