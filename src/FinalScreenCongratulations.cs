/*
 * Leaves the congratulations screen by pausing Photon's incoming message queue, then loading the
 * Home scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class FinalScreenCongratulations : MonoBehaviour {

    public void GoHome() {
        PhotonNetwork.isMessageQueueRunning = false;
        SceneManager.LoadScene("Home");
    }
}
