/*
 * Plays the celebration for a flip combo. Both camera shakes start at once with the given rarity,
 * and a coroutine plays the matching banner animation one second later. Two, three and four flips
 * map to the double, triple and perfect banners. Any other count only shakes the cameras.
 */
using UnityEngine;
using System.Collections;

public class PlaysAnimationManager : MonoBehaviour
{

    public GameObject doubleFlip;

    public GameObject tripleFlip;


    public GameObject perfect;

    public SoundGameManager sound;

    public CameraShake cameraShake;
    public CameraShakeUI cameraShakeUI;

    public void PlayAnimation(int flips, int rarity = 1)
    {
        cameraShake.Shake(rarity);
        cameraShakeUI.Shake(rarity);

        if (flips == 2)
        {
            StartCoroutine(PlayDoubleFlipRoutine());

            // The sound plays only when GameManager.turn is 1. The double flip picks one of its
            // two clips at random, since the integer Range(0, 2) returns 0 or 1.
            if (GameManager.turn == 1)
            {
                sound.PlayFx(UnityEngine.Random.Range(0, 2) == 0 ? "DoubleFlip" : "DoubleFlip2");
            }

        }
        if (flips == 3)
        {
            StartCoroutine(PlayTripleFlipRoutine());

            if (GameManager.turn == 1)
            {
                sound.PlayFx("TripleFlip");
            }
        }
        if (flips == 4)
        {
            StartCoroutine(PlayPerfectFlipRoutine());

            if (GameManager.turn == 1)
            {
                sound.PlayFx("Perfect");
            }
        }
    }


    private IEnumerator PlayDoubleFlipRoutine()
    {
        yield return new WaitForSeconds(1f);
        doubleFlip.GetComponent<Animation>().Play();
        yield return new WaitForSeconds(2f);
    }

    private IEnumerator PlayTripleFlipRoutine()
    {
        yield return new WaitForSeconds(1f);
        tripleFlip.GetComponent<Animation>().Play();
        yield return new WaitForSeconds(2f);
    }

    private IEnumerator PlayPerfectFlipRoutine()
    {
        yield return new WaitForSeconds(1f);
        perfect.GetComponent<Animation>().Play();
        yield return new WaitForSeconds(2f);
    }

}
