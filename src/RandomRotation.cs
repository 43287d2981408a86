/*
 * Gives the object a random starting angle between 0 and 360 degrees about its Z axis.
 */
using UnityEngine;

public class RandomRotation : MonoBehaviour {

	void Start () {
        transform.Rotate(new Vector3(0, 0, UnityEngine.Random.Range(0, 360f)));
    }

}
