/*
 * Plays the logo sound only while effects are on.
 */
using UnityEngine;
using Cross.Assertion;

public class Logo : MonoBehaviour {
	public AudioSource abrirLogo;

	private void ReproducirSonido ()
	{
		if (SoundManager.IsEffectsActive()) {
			abrirLogo.Play ();
		}
	}
}
