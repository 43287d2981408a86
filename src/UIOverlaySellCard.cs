/*
 * Confirmation overlay for selling a single card: it shows the price and a non-interactive card
 * view, and on confirmation destroys the card through the collection service and logs the sale.
 * UIOverlayManager calls priceCard and then iniciaCarta, which fill the fields that venderCarta
 * reads.
 */
using System;
using UnityEngine;
using CorePush;
using UnityEngine.UI;

public class UIOverlaySellCard : MonoBehaviour {

	public Button btnAccept;
	public Button cancel;
	public Text price;
	private int idCarta;
	private int monedas;
	public CardUI cardUIPrefab;
	public RectTransform parentTransform;
	public Action CallBackFunction;
	/// <summary>
	/// Runs the stored callback, if any, and then destroys the overlay. cancelAction and
	/// venderCarta close without running it.
	/// </summary>
	public void Close()
	{
		if(CallBackFunction!=null)
		{
			CallBackFunction();
		}
		GameObject.Destroy(this.gameObject);
	}
	public void SetCallBack(Action newCallback)
	{
		CallBackFunction=newCallback;
	}
	public void cancelAction()
	{
		GameObject.Destroy(this.gameObject);
	}

	public void priceCard(int precioCarta){
		price.text = precioCarta.ToString ();
		monedas = precioCarta;
	}

	/// <summary>
	/// Clones the card view under parentTransform and removes its EventTrigger so the preview does
	/// not react to pointer events. It then initialises the view from CardRepository data.
	/// </summary>
	public void iniciaCarta(int id){
		var cardUI = Instantiate(cardUIPrefab);
		cardUI.transform.SetParent(parentTransform, false);

		Destroy(cardUI.GetComponent<UnityEngine.EventSystems.EventTrigger>());

		var cardData = CardRepository.GetCardData(id);

		cardUI.Init(cardData, true,true);
		idCarta = id;
	}

	/// <summary>
	/// Uses idCarta and monedas as set by iniciaCarta and priceCard, so calling it earlier would
	/// use their default 0.
	/// </summary>
	public void venderCarta(){
		CollectionServices.GetInstance ().DestroyCard (idCarta);
		AnalyticsPRINOTRA.Event_Player_Sold (1, monedas,1);
		cancelAction ();
	}

	public delegate void Object();
}
