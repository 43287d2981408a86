/*
 * Rating prompt: liking opens this app's store page, disliking swaps to the feedback panel, and
 * either outbound link then destroys the window.
 */
using UnityEngine;
using UnityEngine.UI;
using Cross.Assertion;

public class NewRateWindow : MonoBehaviour {

	public GameObject likeDislike;
	public GameObject cuentanos;

	public void LikeButton()
	{
		Application.OpenURL("market://details?id=" + Application.identifier);
		IntentaloMasTarde();
	}

	public void DontLikeButton()
	{
		likeDislike.SetActive(false);
		cuentanos.SetActive(true);
	}

	public void IrASoporte()
	{
		Application.OpenURL(Home.SupportURL());
		IntentaloMasTarde();
	}

	public void IntentaloMasTarde()
	{
		Destroy(gameObject);
	}
}
