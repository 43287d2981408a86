/*
 * Closes the welcome message by pausing Photon's message queue and loading the Selection scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;


public class WelcomeLineUpMessage : MonoBehaviour {

	public void Close() {
		PhotonNetwork.isMessageQueueRunning = false;
		SceneManager.LoadScene("Selection");
	}
}
