/*
 * Drives the matchmaking and connection messages. It shows the searching panel, hides its cancel
 * button, and ends the search when play starts. When the opponent leaves or the connection drops,
 * it shows an error overlay that closes after a delay.
 */
using UnityEngine;
using System;

public class NetworkUIManager : MonoBehaviour {
	public FindingOpponent lookingForOpponent;

	public GameObject cancelLookingForOpponentButton;

	// UI message
	public void LookingForOpponent(){
		lookingForOpponent.gameObject.SetActive (true);
	}

	// Disable cancel looking for oponent button
	public void DisableCancelLookingForOpponentButton() {
		cancelLookingForOpponentButton.SetActive (false);
	}

	// UI message && Action
	public void OpponentLeft(){
		UIOverlayManager.SetMainCanvasOverlay (transform);
		UIOverlayManager.CreateErrorOverlay (I18NDictionary.Get ("error_opponent_disconnected"), null);
        // After three seconds CloseOverlayDelay deactivates the overlay through
        // UIOverlayPRINOTRA.instance. It does not call Close, so the overlay's callback does not
        // run and the object is not destroyed.
        Invoke("CloseOverlayDelay", 3f);
    }

	// UI message && Action
	public void Disconnected(){
		UIOverlayManager.SetMainCanvasOverlay (transform);
		UIOverlayManager.CreateErrorOverlay (I18NDictionary.Get ("error_connection_lost"), null);
        Invoke("CloseOverlayDelay", 3f);
        AnalyticsPRINOTRA.Event_Lost_For_Disconnect();
    }

    void CloseOverlayDelay()
    {
        UIOverlayPRINOTRA overlayPRINOTRA = UIOverlayPRINOTRA.instance;
        if (overlayPRINOTRA != null) overlayPRINOTRA.gameObject.SetActive(false);
    }

	public void Playing(){
		lookingForOpponent.Finish ();
	}

}
