using UnityEngine;
using UnityEngine.UI;
using Cross.Assertion;

/// <summary>
/// Rating prompt: dislike switches to the feedback view, "try later" destroys the window.
/// </summary>
public class NewRateWindow : MonoBehaviour {

	public GameObject likeDislike;
	public GameObject cuentanos;

	public void LikeButton()
	{
	}

	public void DontLikeButton()
	{
		likeDislike.SetActive(false);
		cuentanos.SetActive(true);
	}

	public void IrASoporte()
	{
	}

	public void IntentaloMasTarde()
	{
		Destroy(gameObject);
	}
}
