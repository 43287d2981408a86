/*
 * Runs the "looking for opponent" animation. A bar spins each physics step while a self-restarting
 * coroutine pulses one dot every one to two seconds. Finish stops the pulses, hides the dots,
 * pulses one cross and, if the object is active, closes the overlay two seconds later. Start hides
 * the header, and CloseOverlay shows it again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class FindingOpponent : MonoBehaviour {

	public GameObject barra;
	public Dot [] dots;
	public Dot[] crosses;
	public bool finished;
	public HeaderInfoManager header;
	public Text lookingText;
	void FixedUpdate(){
		// Turns 4.1 degrees per physics step; negative z turns clockwise.
		barra.transform.Rotate (0f, 0f, -4.1f);
	}

	// Use this for initialization
	void Start () {
		header.gameObject.SetActive (false);
		StartCoroutine (DotsAnimation());
	}

	/// <summary>
	/// Picks the dot with the smallest positive magnitude against the bar's current z angle. On a
	/// tie the earlier dot wins, and if none is below float.MaxValue, no dot animates.
	/// </summary>
	public void GetClosestDot(){
		float closestMagnitude = float.MaxValue;
		Dot closestDot = null;
		foreach (Dot current in dots) {
			if (current.GetCloseMagnitude (barra.transform.eulerAngles.z) < closestMagnitude) {
				closestMagnitude = current.GetCloseMagnitude (barra.transform.eulerAngles.z);
				closestDot = current;
			}
		}
		if (closestDot != null) {
			closestDot.StartAnimation ();
		}
	}

	IEnumerator DotsAnimation(){
		if (!finished) {
			GetClosestDot ();
			// Waits 1 to 2 seconds, since Random.value lies in 0 to 1, then starts a fresh copy of
			// itself; the finished flag stops the chain.
			yield return new WaitForSeconds (1 * Random.value + 1);
			StartCoroutine (DotsAnimation ());
		}
		yield return null;
	}

	public void Finish(){
		finished = true;
		lookingText.enabled = false;
		DisableAllDots ();
		GetClosestCross ();
		if (isActiveAndEnabled)
			StartCoroutine (CloseOverlay ());
	}

	public void GetClosestCross(){
		float closestMagnitude = float.MaxValue;
		Dot closestDot = null;
		foreach (Dot current in crosses) {
			if (current.GetCloseMagnitude (barra.transform.eulerAngles.z) < closestMagnitude) {
				closestMagnitude = current.GetCloseMagnitude (barra.transform.eulerAngles.z);
				closestDot = current;
			}
		}
		if (closestDot != null) {
			closestDot.StartAnimation ();
		}
	}

	public void DisableAllDots(){
		foreach (Dot current in dots) {
			current.gameObject.SetActive (false);
		}
	}

	public IEnumerator CloseOverlay(){

		yield return new WaitForSeconds (2);
		gameObject.SetActive (false);
		header.gameObject.SetActive (true);
	}
}
