/*
 * Marks a position on the rotating bar's circle, and shows a pulse and fade-out when picked.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Dot : MonoBehaviour {

	public float closestAngle;


	// Use this for initialization
	void Start () {
		// Shifts the angle up by a full turn once, so magnitudes computed before Start use the raw
		// value.
		closestAngle += 360f;
	
	}

	public float GetCloseMagnitude(float angle){
		// An angle of 10 (370 after Start) against a bar at 100 gives 270; zero or less gives
		// float.MaxValue, so it loses any minimum search.
		if (closestAngle-angle > 0) {
			return closestAngle - angle;
		} else {
			return float.MaxValue;
		}
	}

	public void StartAnimation()
	{
		StartCoroutine(DotAnimation());
	}

	public IEnumerator DotAnimation()
	{
		Animator anim = gameObject.GetComponent<Animator>();
		anim.enabled = true;
		yield return null;
		gameObject.GetComponent<Image>().enabled = true;
		anim.Play("dotAnim");
		yield return new WaitForSeconds(2.5f);
		anim.Play("dotFadeOut");
		yield return new WaitForSeconds(0.3f);
		gameObject.GetComponent<Image>().enabled = false;
	}
}
