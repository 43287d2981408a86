/*
 * Runs the steps of the token reveal on a shared VisionFichas: it ends the exit state, darkens the
 * background, fires particle bursts and slides the token parent in before flipping the shown
 * token.
 */
using UnityEngine;
using Cross.Assertion;

public class AnimationEvent1 : MonoBehaviour {
	public VisionFichas _vision;
	public ParticleSystem _falsa_explosion;
	public ParticleSystem _complemento;
	private bool _animacion_activa;
	private const int DEFAULT_START_TOKENS_POSITION_X = 1500;

	void acabarAnimación()
	{
		_vision.ControlDeEstado_salida_fichas(false);
		_vision.ControlDeEstado_fichas_sacadas(true);
	}

	void OscurecerFondo()
	{
		_vision.FondoNegroOnEnable();
	}

	void Activar_explosion()
	{
		_falsa_explosion.Emit(50);
		_complemento.Emit(300);
	}

	void InitSlideTokenEffect() {
		var currentPos = _vision.tokensParent.transform.position;
		// Only x is set to 1500; y and z are kept, so each slide starts from the same horizontal
		// offset.
		currentPos.x = DEFAULT_START_TOKENS_POSITION_X;
		_vision.tokensParent.transform.position = currentPos;
		_vision.tokensParent.gameObject.SetActive (true);
		_vision.tokensParent.SetBool ("hasOpened", true);
		_vision.FlipTokenDisplayed ();
	}

	void Desactivar_explosion()
	{
	}

}
