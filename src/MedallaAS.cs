/*
 * Finds the scene's OverlayFinalTorneo and switches it from the result view to the reward view.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MedallaAS : MonoBehaviour {

  public void CambiarEscena(){
    OverlayFinalTorneo overlay = FindObjectOfType<OverlayFinalTorneo>();
    overlay.CambiarEstado();

  }

}
