/*
 * Sets a uniform local scale blended by the camera aspect; the defaults of 1 keep scale 1.
 */
using UnityEngine;

[ExecuteInEditMode]
public class RatioScale : AbstractRatio {
	
	public float scale16_9 = 1f;
	public float scale4_3 = 1f;
	
	protected override void ApplyNewValues()
	{
		float newScale = GetNewValue(scale16_9, scale4_3);
		transform.localScale = new Vector3(newScale, newScale, newScale);
	}
}
