/*
 * Fills one offer reward row with the amount, the type's name and an icon, and tints the listed
 * images in the user's franchise main colour.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class OfferItemController : MonoBehaviour {
	public Sprite icon;
	public Image iconObject;
	public Text quantityText;
	public Text typeText;
	public List<TypeItem> typeItems;
	public List<Image> imagesToDye;
	public Image PacksFranquicias;

	public void Setup(OfferItem item, bool logosFranquicia = false){
		TypeItem type = GetTypeItem (item.type);
		quantityText.text = item.amount.ToString ();
		typeText.text = type.name;
		if (!logosFranquicia) {
			iconObject.sprite = type.sprite;
		} else {
			// For Packs, the icon chosen here is replaced below by the franchise packs sprite.
			iconObject.sprite = icon;
		}

		Color colorPrincipal = FranchiseUtil.GetColorPrincipalTeam(User.GetFranchiseID(), false);
		foreach (Image imagen in imagesToDye) {
			imagen.color = colorPrincipal;
		}

		if (type.type == RewardTypes.Packs) {
			iconObject.sprite = PacksFranquicias.sprite;
		}
	}

	[System.Serializable]
	public struct TypeItem{
		public RewardTypes type;
		public Sprite sprite;
		public string name;
	}

	/// <summary>
	/// List.Find returns a default struct when no entry matches, so the name and sprite become
	/// null.
	/// </summary>
	TypeItem GetTypeItem(RewardTypes type){
		return typeItems.Find (
			child => child.type == type
		);
	}

}
