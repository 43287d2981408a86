/*
 * Jitters a camera's local position with a strength and length chosen from a rarity of 1 to 4.
 * Shake sets the shared magnitude and duration fields and starts ShakeRoutine. The routine waits
 * 0.42 seconds, offsets the camera on x and y each frame and then puts it back. A counter lets
 * overlapping shakes share one resting position.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CameraShake : MonoBehaviour
{

    public Camera c;

    public float duration = 0.5f;
    public float magnitudeScale = 1;
    float magnitude = 0.1f;
    // The camera's resting position, taken by the first of overlapping shakes.
    Vector3 originalCamPos;
    int shakes;

    /// <summary>
    /// Rarity values outside 1–4 keep the previous magnitude and duration. Because those fields are
    /// shared, a new call also changes the strength and length of any routine still running.
    /// </summary>
    public void Shake(int rarity)
    {
        switch (rarity)
        {
            case 1: //comu
                // Duration 0 means the loop never runs, so after the delay the routine only
                // re-sets the resting position.
                magnitude = 0;
                duration = 0f;
                break;
            case 2: //rara
                magnitude = 0.03f * magnitudeScale;
                duration = 0.5f;

                break;
            case 3: //epica
                magnitude = 0.06f * magnitudeScale;
                duration = 0.5f;

                break;
            case 4: //legendaria
                magnitude = 0.08f * magnitudeScale;
                duration = 0.6f;

                break;
        }
        StartCoroutine(ShakeRoutine());
    }


    IEnumerator ShakeRoutine()
    {
        yield return new WaitForSeconds(0.42f);
        float elapsed = 0.0f;

        if (shakes++ == 0) originalCamPos = c.transform.localPosition;

        while (elapsed < duration)
        {

            elapsed += Time.deltaTime;

            float percentComplete = elapsed / duration;
            // Damper stays 1 for the first 75% of the duration and then falls linearly to 0; at
            // 87.5% it is 1 − (4 × 0.875 − 3) = 0.5.
            float damper = 1.0f - Mathf.Clamp(4.0f * percentComplete - 3.0f, 0.0f, 1.0f);

            // map value to [-1, 1]
            float x = Random.value * 2.0f - 1.0f;
            float y = Random.value * 2.0f - 1.0f;
            x *= magnitude * damper;
            y *= magnitude * damper;

            c.transform.localPosition = new Vector3(originalCamPos.x + x, originalCamPos.y + y, originalCamPos.z);
            yield return null;
        }

        c.transform.localPosition = originalCamPos;
        shakes--;
    }
}
