/*
 * Places the RectTransform's anchored position between two set positions according to the camera
 * aspect, also in edit mode.
 */
using UnityEngine;


[ExecuteInEditMode]
[RequireComponent(typeof(RectTransform))]
public class RatioPosition : AbstractRatio {
	
	public Vector2 position16_9;
	public Vector2 position4_3;
	
	protected override void ApplyNewValues()
	{
		// Each axis is blended on its own.
		float newX = GetNewValue(position16_9.x, position4_3.x);
		float newY = GetNewValue(position16_9.y, position4_3.y);	
		
		RectTransform rt = GetComponent<RectTransform>();
		rt.anchoredPosition = new Vector2(newX, newY);
	}
}
