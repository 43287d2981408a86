using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Offer to sell the repeated cards: how many of each rarity would go. Accept runs the callback and
/// closes; with nothing repeated only closing is offered.
/// </summary>
public class UIOverlaySellRepeat : MonoBehaviour {
    public System.Action CallBackFunction;

    public Text message;
    public GameObject sellButton;
    public Text miticaText;
    public Text legendText;
    public Text superstarText;
    public Text starText;
    public Text proText;

    public void SetMessage(string msg, bool hasRepeated) {
        message.text = msg;
        sellButton.SetActive(hasRepeated);
    }

    public void SetCallBack(System.Action newCallback) {
        CallBackFunction = newCallback;
    }

    public void SetValues(int mitica, int legend, int superstar, int star, int pro) {
        miticaText.text = mitica.ToString();
        legendText.text = legend.ToString();
        superstarText.text = superstar.ToString();
        starText.text = star.ToString();
        proText.text = pro.ToString();
    }

    public void Accept() {
        if (CallBackFunction != null) {
            CallBackFunction();
        }
        Destroy(gameObject);
    }

    public void Close() {
        Destroy(gameObject);
    }
}
