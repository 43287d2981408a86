/*
 * Blends a 16:9 value and a 4:3 value by the main camera's aspect, applying it once at Start.
 */
using UnityEngine;

public abstract class AbstractRatio : MonoBehaviour {
	
	protected const float aspect16_9 = 9f / 16f;
	protected const float aspect4_3 = 0.75f;
	protected const float aspectdiff = 0.1875f;
	
	void Start()
	{
		ApplyNewValues();	
	}
	
	protected abstract void ApplyNewValues();
	
	private float CalculateActualRatio()
	{
		// Aspect 0.5625 gives 0 and 0.75 gives 1; other aspects extrapolate, unclamped.
		return (Camera.main.aspect - aspect16_9) / aspectdiff;
	}
	
	protected float GetNewValue(float from, float to)
	{
		return Mathf.LerpUnclamped(from, to, CalculateActualRatio());
	}
}
