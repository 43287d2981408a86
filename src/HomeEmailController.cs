/*
 * Email sign-up panel: tints the listed images with the franchise's secondary color, enables
 * sending only when the agreement is checked and the field is not blank, checks the address with a
 * regex and hands it to Services, then hides itself on success.
 */
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using Cross.Assertion;

public class HomeEmailController : MonoBehaviour{
	public Toggle deAcuerdo;
	public InputField inEmail;
	public Button btnEnviar;
	public Text txCoins;
	public GameObject politica;
	public List<Image> cosasATintar;


	void Start() {
		// The franchise enum is cast to int for FranchiseUtil.
		Color franchiseColor = FranchiseUtil.GetColorSecundarioTeam ((int)Services.instance.currentFranchise);
		foreach (var tintable in cosasATintar) {
			tintable.color = franchiseColor;
		}
	}

	public void OnToggle() {
		// Trim makes a field of only spaces count as empty.
		btnEnviar.interactable = deAcuerdo.isOn && !String.IsNullOrEmpty (inEmail.text.Trim ());
	}

	public void OnVerMas() {
	}

	public void OnEnviar() {
		if (IsCorrectEmail(inEmail.text)) {
			Services.instance.SendEmail(inEmail.text);
		} else {
			// The VelvaZa franchise gets the message in Spanish; all others get English.
			if (Services.instance.currentFranchise != Franchises.VelvaZa)
				UIOverlayManager.CreateErrorOverlay ("Wrong Email, please try again", null);
			else
				UIOverlayManager.CreateErrorOverlay ("E-mail incorrecto, pruebe de nuevo.", null);
			return;
		}
		// Reached only after a valid address, so the panel stays open after an error.
		gameObject.SetActive (false);
	}

	bool IsCorrectEmail(string email) {
		string pattern = @"\w+([-+.']\w+)*@\w+([-.]\w+)*\.\w+([-.]\w+)*";
		if (Regex.IsMatch(email, pattern)){
			if(Regex.Replace(email, pattern, String.Empty).Length == 0){
				return true;
			} else {
				return false;
			}
		}else{
			return false;
		}
	} 

	public void politicaPrivacidad() {
		// Flips the privacy panel between shown and hidden.
		if(politica.active)
			politica.SetActive(false);
		else
			politica.SetActive(true);
	}


	public void AbrirURL(string url) {
		Application.OpenURL(url);
	}
}
