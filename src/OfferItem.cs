/*
 * Data for one offer reward: its type, its amount and a player id.
 */
using UnityEngine;

public class OfferItem {	
	public RewardTypes type;
	public int amount;
	public int idPlayer;		
}
