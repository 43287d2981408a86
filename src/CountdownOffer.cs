/*
 * Shows a live countdown for the current offer. A coroutine started in Start asks OfferManager for
 * the remaining seconds once a second, splits them into units and writes them to the listed Text
 * elements. At zero it finishes, which returns home unless the offer was bought. Subclasses
 * override both steps.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CountdownOffer : MonoBehaviour
{
	public List<Text> elements;
	public Text textDays;
	public Text textHours;
	public Text textSeconds;

	private void Start()
	{
		StartCoroutine(SecondPassedRoutine());
		// Labels are replaced only when the stored language is Spanish; otherwise they keep their
		// inspector text.
		if(PlayerPrefs.GetString("Language") == "Spanish")
		{
			if(textDays != null) { textDays.text = "DÍAS"; }
			if(textHours != null) { textHours.text = "HORAS"; }
			if(textSeconds != null) { textSeconds.text = "SEG."; }
		}
	}

	/// <summary>
	/// Each unit is taken modulo the next larger one, so 90061 seconds gives 1 day, 1 hour, 1
	/// minute and 1 second.
	/// </summary>
	public void DrawTime(int timeRemaining)
	{
		int secondsTime = timeRemaining % 60;
		int minutesTime = (timeRemaining % 3600) / 60;
		int hoursTime = (timeRemaining % 86400) / 3600;
		int daysTime = timeRemaining / 86400;

		DrawRemainingTime (secondsTime, minutesTime, hoursTime, daysTime);
	}

	virtual protected void DrawRemainingTime(int secondsTime, int minutesTime, int hoursTime, int daysTime){
		for (int i = 0; i < elements.Count; i++) {
			// Elements are matched by GameObject name; any element with another name is left
			// untouched.
			if(elements[i].name == "Seconds")
				elements [i].text = secondsTime.ToString ();
			else if(elements[i].name == "Minutes")
				elements [i].text = minutesTime.ToString ();
			else if(elements[i].name == "Days")
				elements [i].text = daysTime.ToString ();
			else if(elements[i].name == "Hours")
				elements [i].text = hoursTime.ToString ();
		}
	}

	IEnumerator SecondPassedRoutine()
	{
		int myTime = OfferManager.GetRemainingTime();
		// A first reading of zero or less skips drawing and finishes at once.
		while(myTime > 0)
		{
			DrawTime(myTime);
			yield return new WaitForSeconds(1);
			myTime = OfferManager.GetRemainingTime();
		}
		FinishCountdown ();
	}

	virtual protected void FinishCountdown(){
		if (OfferManager.IsOfferBought()) {
			return;
		}
		OfferManager.ReturnToHome ();
	}
}
