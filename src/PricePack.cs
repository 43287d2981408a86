using UnityEngine;
using UnityEngine.UI;

public class PricePack : MonoBehaviour {

    /// <summary>
    /// Text component on this object that shows the coin price.
    /// </summary>
    Text i;
    public bool isPremium;

    // Use this for initialization
    void Start () {
        i = GetComponent<Text>();

        if (!isPremium)
            i.text = Config.packPrice.ToString();
        else
            i.text = Config.premiumPackPrice.ToString();
    }
	
	// Update is called once per frame
	void Update () {
		
	}
}
