/*
 * Home-screen variant that writes the whole time into the first listed Text, such as "1d 1h 1m
 * 1s", and destroys its own object at zero.
 */
using UnityEngine;
using UnityEngine.UI;

public class CountdownOfferHome : CountdownOffer
{
	protected override void DrawRemainingTime(int secondsTime, int minutesTime, int hoursTime, int daysTime){
		if (elements.Count <= 0) {
			Debug.LogError ("Reference to text object missing");
			return;
		}
		elements [0].text = daysTime.ToString () + "d " +
			hoursTime.ToString () + "h " +
			minutesTime.ToString () + "m " +
			secondsTime.ToString () + "s";
	}

	protected override void FinishCountdown(){
		Destroy (gameObject);
	}
}
