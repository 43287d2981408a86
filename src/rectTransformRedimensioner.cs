/*
 * Sets its RectTransform width to a base width plus a content width, keeping the current height.
 */
using UnityEngine;

public class rectTransformRedimensioner : MonoBehaviour {

	public float myBaseWidth;
	public float starSize;
	public float leyendaExtraSize;

	public void SetupStars(int numStars)
	{
		// Three stars of size 20 with a base width of 100 give a width of 160.
		Setup (numStars * starSize);
	}


	public void SetupLegend(float size)
	{
		Setup (size + leyendaExtraSize);
	}
	

	void Setup(float sizeDeltaX)
	{
		float newWidth = sizeDeltaX + myBaseWidth;
		RectTransform rt = GetComponent<RectTransform> ();
		rt.sizeDelta =  new Vector2(newWidth, rt.sizeDelta.y);
	}

}
