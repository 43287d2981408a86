/*
 * Copies whether the user has pending packs into the "hasPacks" flag of this object's Animator,
 * and can turn on a "supershiny" child with that flag forced true; Setup needs Awake to have
 * cached the Animator first.
 */
using UnityEngine;
using Cross.Assertion;

public class DoorAnimationController : MonoBehaviour {
	private Animator animatorPieces;

	void Awake () {
		animatorPieces = this.GetComponent<Animator>();
	}
	
	public void Setup() {
		// Only an exact zero clears the flag; any other count, negative included, sets it.
		if (User.pendingPacks == 0) {
			animatorPieces.SetBool("hasPacks", false);
		} else {
			animatorPieces.SetBool("hasPacks", true);
		}
	}

	public void ActiveSuperShiny () {
		Animator superShinyAnimator = transform.Find("supershiny").GetComponent<Animator>();
		superShinyAnimator.gameObject.SetActive(true);
		superShinyAnimator.SetBool("hasPacks", true);
	}
}
