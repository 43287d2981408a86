/*
 * Prepares a shareable card screenshot for a list of card ids. Init looks up each card, sorts
 * them, draws the top five into the token controllers with the current franchise's colours, and
 * labels the view with the first card's name, team and rarity colour. It then shows the Android
 * store icon and starts the Facebook share.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;
using Facebook.Unity;

public class FichasScreenshoot : AbstractShareMatch {
	private const int FIRST_PLAYER = 0;
	public List<TokenTextureController> fichas; 
	public Image RarezaBrillo;
	public Text Nombre;
	public Text Equipo;
	public GameObject AppleStoreIcon;
	public GameObject AndroidStoreIcon;
	public TeamLogoAdapter Logo;
	List<CardData> localCollection;

    public void init(List<int> Ids_fichas)
    {
		localCollection = new List<CardData> ();
		Logo.Setup(User.GetFranchiseID (), null);
		foreach (int id in Ids_fichas) {
			localCollection.Add (CardRepository.GetCardData(id));
		}


		// Sorted by rarity, then power, both highest first, then name A to Z; index 0 is the card
		// named below.
		localCollection = localCollection.OrderByDescending (x => x.Rarity).ThenByDescending (x => x.Power).ThenBy(x => x.Name).ToList ();
		// Needs at least five ids and five token controllers; fewer makes the indexing throw.
		for (int i = 0; i < 5; i++) {
			fichas [i].asignaTextura (localCollection [i].Id, 
				localCollection [i].Top, 
				localCollection [i].Bottom, 
				localCollection [i].Left, 
				localCollection [i].Right, 
				localCollection [i].Rarity,
				localCollection [i].Shiny);
			fichas [i].SetColorText ((int)Services.instance.currentFranchise, false);
			fichas [i].SetColorBorder ((int)Services.instance.currentFranchise);
		}

        Nombre.text = localCollection[FIRST_PLAYER].Name;
		Equipo.text = FranchiseUtil.getTeamLastName(localCollection[FIRST_PLAYER].TeamID);
		RarezaBrillo.color = RarityDontDestroy.instance.GetColoresRareza(localCollection[FIRST_PLAYER].Rarity).colorBase;

		AndroidStoreIcon.SetActive (true);
		AppleStoreIcon.SetActive (false);

		ShareScreenshotOnFB ();

    }
}
