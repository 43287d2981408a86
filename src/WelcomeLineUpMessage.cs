using UnityEngine;
using UnityEngine.SceneManagement;


public class WelcomeLineUpMessage : MonoBehaviour {

	public WelcomeLineUpMessage () {
	}

	public void Close() {
		// Pauses Photon messages during the scene change.
		PhotonNetwork.isMessageQueueRunning = false;
		SceneManager.LoadScene("Selection");
	}
}
