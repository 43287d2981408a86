using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A question with two buttons: accept runs the callback and closes, cancel runs its own and closes. instance is
/// the one open, null when there is none.
/// </summary>
public class UIOverlayWithCancel : MonoBehaviour {
    public static UIOverlayWithCancel instance;

    public System.Action CallBackFunction;
    public System.Action CancelCallBackFunction;

    public Text title;
    public Text message;
    public Text acceptText;
    public Text cancelText;

    void Awake() {
        instance = this;
    }

    void OnDestroy() {
        if (instance == this) {
            instance = null;
        }
    }

    public void Accept() {
        if (CallBackFunction != null) {
            CallBackFunction();
        }
        Destroy(gameObject);
    }

    public void Cancel() {
        if (CancelCallBackFunction != null) {
            CancelCallBackFunction();
        }
        Destroy(gameObject);
    }

    public void SetTitle(string tit) {
        title.text = tit;
    }

    public void SetMessage(string msg) {
        message.text = msg;
    }

    public void SetCallBack(System.Action newCallback) {
        CallBackFunction = newCallback;
    }

    public void SetCancelCallBack(System.Action newCallback) {
        CancelCallBackFunction = newCallback;
    }

    public void SetAcceptKey(string key) {
        acceptText.text = I18NDictionary.Get(key);
    }

    public void SetCancelKey(string key) {
        cancelText.text = I18NDictionary.Get(key);
    }
}
