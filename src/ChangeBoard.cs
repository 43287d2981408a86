/*
 * Replaces the centre image with the tournament sprite at start when the current match is a
 * tournament match.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChangeBoard : MonoBehaviour {
    public Sprite centroTorneo;
    public Image centro;

	void Start () {
        if (PhotonManager.IsTournamentMatch())
        {
            centro.sprite = centroTorneo;
        }
	}
	
}
