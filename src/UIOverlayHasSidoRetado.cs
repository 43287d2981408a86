/*
 * Overlay shown when a friend challenges the player: it registers itself as the open overlay,
 * hides the banner, shows the challenger's name and division, and accepts or declines through
 * FriendRequestManager.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIOverlayHasSidoRetado : MonoBehaviour
{

	/// <summary>
	/// Non-null while an overlay is open; FriendRequestManager and FriendManager check it.
	/// </summary>
	public static UIOverlayHasSidoRetado instance = null;
    public Text nombreUsuario;
    public Image topDivisionImage;
    public Image normalDivisionImage;
    public Text divisionText;

    /// <summary>
    /// The challenger's id, set by SetFBID; AceptarReto needs it set first.
    /// </summary>
    private string ID;
    
    void Awake()
    {
        instance = this;
        //OCULTAMOS EL BANNER AL ACEPTAR PARTIDA
        if (Banner.instance != null) {           
            Banner.instance.OcultarBanner();
        }

    }

    public void AceptarReto()
    {
        FriendRequestManager.GetInstance().AcceptMatchRequest(this.ID);    
    }

    public void RechazarReto()
    {
        // Cleared first so the next challenge creates a fresh overlay and CancelRequest does not decline this one again.
        UIOverlayHasSidoRetado.instance = null;
        FriendRequestManager.GetInstance().CancelRequest();
        //DEVOLVEMOS EL BANNER AL RECHAZAR PARTIDA
        if (Banner.instance != null) {           
            Banner.instance.MostrarBanner();
        }
        // The overlay removes itself after declining.
        Destroy(this.gameObject);
    }

    public void PonerNombreUsuario(string nombre)
    {
        this.nombreUsuario.text = nombre;
    }

    public void PonerRango(int division)
    {
        var divisionManager = DivisionManager.instance;
        // The top division gets its own badge only; every other division gets a tinted badge and
        // its number.
        if(divisionManager.IsMaxDivision(division)){
            topDivisionImage.gameObject.SetActive(true);
            normalDivisionImage.gameObject.SetActive(false);
            divisionText.gameObject.SetActive(false);
        }else{
            topDivisionImage.gameObject.SetActive(false);
            normalDivisionImage.gameObject.SetActive(true);
            var color = divisionManager.GetColor(division);
            normalDivisionImage.color = color;
            divisionText.text = division.ToString();
            divisionText.color = Color.white;
        }
    }

    public void SetFBID(string friendRequestIdFB)
    {
        this.ID = friendRequestIdFB;
    }

}
