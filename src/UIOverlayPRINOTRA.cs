/*
 * Holds a message overlay with a title, a message and an accept button; instance points to the
 * last one awakened. Close runs the stored callback, if one is set, and then destroys the overlay.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIOverlayPRINOTRA : MonoBehaviour {

    public delegate void Object();

    public static UIOverlayPRINOTRA instance;

    public System.Action CallBackFunction;

    public Text title;
    public Text message;
    public Button btnAccept;


    void Awake()
    {
        instance = this;
    }

    public void Close()
    {
        if (CallBackFunction != null)
        {
            CallBackFunction();
        }
        Destroy(gameObject);
    }

    public void SetTitle(string tit){
        title.text = tit;
    }

    public void SetMessage(string msg){
        message.text = msg;
    }

    public void SetCallBack(System.Action newCallback)
    {
        CallBackFunction = newCallback;
    }
}
