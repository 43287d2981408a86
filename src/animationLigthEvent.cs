using UnityEngine;
using Cross.Assertion;

/// <summary>
/// Animation event receiver for the pack-open light, logo and sounds.
/// </summary>
public class animationLigthEvent : MonoBehaviour {
	public GameObject _Fichas_Saliendo; //Son unas planchas que estan fijas desde que se abre el paquete
	public Animator logoCentral; //Logo del centro
	public AudioSource openPackSound; //Sonido cuando el paquete abre
	public AudioSource detonationSound;

	void go(){
		_Fichas_Saliendo.SetActive(true); // Mostramos sólo cuando las fichas comienzan a moverse
	}

	void activa() {
		VisionFichas.instance.ActivarBotones();
	}

	void activarLogo() {
		logoCentral.gameObject.SetActive(true);
		// Chooses the logo animation with or without the flipchart by whether packs remain.
		if(User.pendingPacks <= 0) {
			//Coger versión sin flipchart cuando no haya paquetes pendientes
			logoCentral.SetBool("HasPacks", false);
		} else {
			//Cojer animación con flipchart cuando haya paquetes pendientes
			logoCentral.SetBool("HasPacks", true);
		}
	}

	void DesactivarLogo() {
		logoCentral.gameObject.SetActive(false);
	}

	/// <summary>
	/// Sounds play only when effects are enabled in SoundManager.
	/// </summary>
	public void ReproducirSonido()
	{
		if(!SoundManager.IsEffectsActive()) {
			return;
		}
		openPackSound.Play();
	}

	public void ReproducirExplosion()
	{
		if(!SoundManager.IsEffectsActive()) {
			return;
		}
		detonationSound.Play();
	}
}
