/*
 * Shakes a RectTransform with the same timing and damping as the camera shake, using larger
 * magnitudes of 0.3, 0.6 and 1 times magnitudeScale. Shake picks magnitude and duration from a
 * rarity of 1 to 4 and starts ShakeRoutine. After a fixed delay the routine moves the node's x and
 * y by random amounts each frame, fading out over the last quarter, and then restores the node.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CameraShakeUI : MonoBehaviour
{

    public RectTransform c;

    public float duration = 0.5f;
    public float magnitudeScale = 1;
    float magnitude = 0.1f;
    // The node's resting position, taken by the first of overlapping shakes.
    Vector3 originalNodePos;
    int shakes;

    /// <summary>
    /// magnitudeScale is read when Shake is called, so changing it later affects only later shakes.
    /// </summary>
    public void Shake(int rarity)
    {
        switch (rarity)
        {
            case 1: //comu
                magnitude = 0;
                duration = 0f;
                break;
            case 2: //rara
                magnitude = 0.3f * magnitudeScale;
                duration = 0.5f;

                break;
            case 3: //epica
                magnitude = 0.6f * magnitudeScale;
                duration = 0.5f;

                break;
            case 4: //legendaria
                magnitude = 1f * magnitudeScale;
                duration = 0.6f;

                break;
        }
        StartCoroutine(ShakeRoutine());
    }


    IEnumerator ShakeRoutine()
    {
        yield return new WaitForSeconds(0.42f); //no queria hacerlo asi pero hay que sincronizar la animacion con la del efecto 
        float elapsed = 0.0f;

        // Only the first of overlapping routines records the resting position. Every routine
        // restores the node to it on exit and decrements the counter, so the node ends where it
        // began once all have finished.
        if (shakes++ == 0) originalNodePos = c.transform.localPosition;

        while (elapsed < duration)
        {

            elapsed += Time.deltaTime;

            float percentComplete = elapsed / duration;
            // At 90% of the duration, 4 × 0.9 − 3 = 0.6, so the damper is 0.4.
            float damper = 1.0f - Mathf.Clamp(4.0f * percentComplete - 3.0f, 0.0f, 1.0f);

            // map value to [-1, 1]
            float x = Random.value * 2.0f - 1.0f;
            float y = Random.value * 2.0f - 1.0f;
            x *= magnitude * damper;
            y *= magnitude * damper;

            c.transform.localPosition = new Vector3(originalNodePos.x + x, originalNodePos.y + y, originalNodePos.z);
            yield return null;
        }

        c.transform.localPosition = originalNodePos;
        shakes--;
    }
}
