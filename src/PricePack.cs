using UnityEngine;
using UnityEngine.UI;

public class PricePack : MonoBehaviour {

    /// <summary>
    /// Text component on this object that shows the coin price.
    /// </summary>
    Text priceText;
    public bool isPremium;

    // Use this for initialization
    void Start () {
        priceText = GetComponent<Text>();

        if (!isPremium)
            priceText.text = Config.packPrice.ToString();
        else
            priceText.text = Config.premiumPackPrice.ToString();
    }
	
	// Update is called once per frame
	void Update () {
		
	}
}
