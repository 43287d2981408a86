using UnityEngine;
using Cross.Assertion;

/// <summary>
/// Has no behaviour; Start and Update are empty.
/// </summary>
public class AnimationPuertaEvent : MonoBehaviour {
	// Use this for initialization

	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
