/*
 * Makes its sprite array reachable through a static instance; the last Awake wins.
 */
using UnityEngine;

public class ImagenesAlineacion : MonoBehaviour {
	public static ImagenesAlineacion instance;		
	public Sprite[] imagenesAlineacionSprite;


	void Awake(){
		instance = this;

	}
}
