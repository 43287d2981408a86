/*
 * Shows a turn countdown bar only during the last third of each turn. StartTurn resets the bar and
 * schedules WaitingTimeFinish after two thirds of the turn. WaitingTimeFinish shows the bar and
 * sparks and starts ProgressionBar, which each frame maps GameManager's remaining-time percentage
 * onto the bar fill and spark position until it reaches zero. FinishTurn cancels both steps and
 * hides the pieces.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class TimeBar : MonoBehaviour {
    public Image bar;
    public RectTransform sparks;
    public GameObject piezasVisibilidad; 

    public RectTransform sparksMax;
    public RectTransform sparksMin;


    float xDiff;

    float rateTime = 0.33f;
    float percentageToDisplayBar = 0.33f;

    private void Awake() {
        piezasVisibilidad.SetActive(false);
        sparks.gameObject.SetActive(false);
    }



    public void StartTurn(float turnTime) {
        piezasVisibilidad.SetActive(false);

        sparks.gameObject.SetActive(false);

        bar.fillAmount = 1;
        
        // With a 30 second turn, the bar appears after 20.1 seconds.
        float waitingTime = turnTime - (turnTime * percentageToDisplayBar);
        Invoke("WaitingTimeFinish", waitingTime);
    }

    public void FinishTurn() {
        CancelInvoke("WaitingTimeFinish");
        StopCoroutine("ProgressionBar");
        piezasVisibilidad.SetActive(false);
        sparks.gameObject.SetActive(false);
    }

    void WaitingTimeFinish(){
        if (GameManager.instance.gameEnded)
            return;
            
        piezasVisibilidad.SetActive(true);

        sparks.gameObject.SetActive(true);
        StartCoroutine("ProgressionBar");
    }

    IEnumerator ProgressionBar() {

        GameManager gm = GameManager.instance;

        float remainingTimePercentage;

        do
        {
            remainingTimePercentage = gm.GetRemainingTimePercent();

            // Fill is the remaining percentage divided by rateTime, so 0.165 gives 0.5. The sparks
            // follow the same fraction between sparksMin and sparksMax.
            float fill = remainingTimePercentage / rateTime;
            bar.fillAmount = fill;

            sparks.position = Vector3.Lerp(sparksMin.position, sparksMax.position, fill);

            yield return new WaitForEndOfFrame();

        } while (remainingTimePercentage > 0);
    }

}
