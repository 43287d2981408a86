/*
 * Drives one friend row in the friends list: it shows the friend's name, picture, division badge
 * and online state, and lets the player send or withdraw a match challenge. FriendManager creates
 * each row, calls Setup, and later pushes status and division updates into it. RetarAmigo slides
 * the row's movable block to one reference point, sends the request through FriendRequestManager
 * and arms a 30-second timeout. CancelarReto, reached by the timeout, a failed send or outside
 * calls, undoes the challenge and slides the block back. The retado flag is public because
 * FriendManager reads it across rows.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
public class Amigo : MonoBehaviour
{
    public Image Amigo_Offline;
    public Button retar;
    public UnityEngine.UI.Text Status;
	public UnityEngine.UI.Text nombre;
	public UnityEngine.UI.Image foto;
    public Image topDivisionImage;
    public Image normalDivisionImage;
    public Text divisionText;
    public GameObject objetosADesplazar;
    public GameObject referencia;
    public GameObject referenciaPaTras;
    public GameObject cancelar;
    /// <summary>
    /// True while this row has an outgoing challenge; FriendManager hides every online row's
    /// challenge button while any row has it set.
    /// </summary>
    public bool retado = false;

    private string ID;
    /// <summary>
    /// Set only by RetarAmigo; CancelarReto uses it to tell a real withdrawal from a plain
    /// slide-back, so the reset runs once.
    /// </summary>
    private bool matchLaunch = false;
    /// <summary>
    /// 0 means offline; FriendManager treats 1 as online and 2 as in a match.
    /// </summary>
    private int status;
    private int division;
    private CanvasGroup canvasGroup;
    /// <summary>
    /// Squared distance under which the sliding block counts as arrived: 0.05 is about 0.22 world
    /// units of real distance.
    /// </summary>
    private float marginFinalPosition = 0.05f;
    /// <summary>
    /// Holds the running slide so that a new slide can stop it first.
    /// </summary>
    private Coroutine transportCoroutine;

    private delegate void LoadPictureCallback(Texture2D texture);

    void Start () 
    {
        status = 0;

        canvasGroup = GetComponent<CanvasGroup>();
        // The row starts invisible and fades to full opacity over one second.
        canvasGroup.alpha = 0;
		this.StartCoroutine(this.FadeTo(1f, 1f));
    }
    
    public void SetID(string newID)
    {
        ID = newID;
    }

    public string GetID()
    {
        return ID;
    }

    public void SetDivision(int newDivision)
    {
        division = newDivision;
    }

    public int GetDivision()
    {
        return division;
    }

    public int GetStatus()
    {
        return status;
    }

    public bool IsOnline(){
        // Any nonzero status, including in a match, counts as online.
        return status != 0;
    }

    public void SetStatus(int newStatus)
    {
        status = newStatus;
    }

    public void RetarAmigo()
    {
        matchLaunch = true;
        retar.gameObject.SetActive (false);
        // Set before the request goes out because DesactivarReto refreshes every row, and that
        // refresh hides challenge buttons while any row is marked as challenging.
        retado = true;

        if (transportCoroutine != null) StopCoroutine(transportCoroutine);
        // The cancel button appears only after the block reaches referencia.
        transportCoroutine = StartCoroutine(TransportButtonTo(referencia.transform, ActiveCancelButton));
        // Withdraws the challenge after 30 seconds unless CancelarReto cancels this invoke first.
        Invoke("TimeOutReto", 30);
        if(FriendRequestManager.GetInstance().SendMatchRequest(ID, this)){
            FriendManager.instance.DesactivarReto(ID, true);
        }else{
            // A failed private match creation undoes everything set above; matchLaunch is already
            // true, so the full reset runs.
            CancelarReto();
        }
    }
	

    public void AceptarReto()
    {
        FriendRequestManager.GetInstance().AcceptMatchRequest(ID);
    }

    public void CancelarReto(){
        // Stops the pending timeout on every path into this method.
        CancelInvoke("TimeOutReto");

        // Only a challenge this row actually launched is reset; otherwise just the slide back
        // runs.
        if (matchLaunch)
        {
            cancelar.SetActive(false);
            retar.gameObject.SetActive(true);
            // Cleared before DesactivarReto, whose refresh would otherwise keep hiding the
            // challenge buttons of online rows.
            retado = false;

            FriendManager.instance.DesactivarReto(ID, false);

            FriendRequestManager.GetInstance().CancelRequest();

            if (transportCoroutine != null) StopCoroutine(transportCoroutine);
            matchLaunch = false;
        }
       
        // Runs in both cases, sliding the block to referenciaPaTras with no callback.
        transportCoroutine = StartCoroutine(TransportButtonTo(referenciaPaTras.transform));
    }
    private void ActiveCancelButton(){
        cancelar.SetActive(true);
    }

    IEnumerator TransportButtonTo(Transform reference, Action callback = null)
    {
        int speed = 5;
        float time = 0;
        // Only x comes from the reference; the block keeps its own height.
        Vector2 finalPosition = new Vector2(reference.position.x, objetosADesplazar.transform.position.y);

        while(!this.IsOnFinishPosition(finalPosition))
        {       
            // time grows by 5 × deltaTime per frame and is the Lerp factor from the current
            // position, so the block eases in and lands exactly once time reaches 1; at 60 fps
            // that is about 12 frames.
            time += Time.deltaTime * speed;
            objetosADesplazar.transform.position = Vector2.Lerp(objetosADesplazar.transform.position, finalPosition, time);
            yield return new WaitForEndOfFrame();    
        } 

        if(callback != null){
            callback();
        }
    }

    private bool IsOnFinishPosition(Vector2 finalPosition)
    {
        var delta = (Vector2)objetosADesplazar.transform.position - finalPosition;
        return delta.sqrMagnitude <= this.marginFinalPosition;
    }

    public void increaseAlpha(float amount)
    {
        canvasGroup.alpha += amount;
    }


	public void Setup(FacebookFriendData friend)
	{
        this.nombre.text = friend.name.ToUpper();
        this.division = friend.division;
        SetupDivision(friend.division);
        this.SetID (friend.id);
        this.SetStatus (friend.status);
        // The GameObject is named from the friend id, e.g. Amigo123 for id 123.
        this.name = "Amigo" + friend.id;

        // Without an image URL the prefab's default picture stays.
        if(!string.IsNullOrEmpty(friend.img))
        {
            this.StartCoroutine(
                this.LoadPictureEnumerator(friend.img,
                    (pictureTexture) =>
                    {
                        // Takes at most a 128x128 region from the bottom-left of the downloaded
                        // texture.
                        this.foto.sprite = Sprite.Create(pictureTexture, new Rect(0, 0, Mathf.Min(128, pictureTexture.width), Mathf.Min(128, pictureTexture.height)), new Vector2(0,0));    
                    }
                )
            );
        }
	}

    private IEnumerator LoadPictureEnumerator(string url, LoadPictureCallback callback)
    {
        WWW www = new WWW (url);
        yield return www;
        // On a download error the callback never runs and the picture is left unchanged.
        if (string.IsNullOrEmpty(www.error))
            callback (www.texture);
    }

    public void SetPosition(Transform reference)
    {
        // SetParent keeps the world position; the scale is then set to 1.13 in local terms.
        this.transform.SetParent (reference);
        transform.localScale = new Vector3(1.13f, 1.13f, 1.13f);
    }
    public void SetupDivision(int newDivision){
        division = newDivision;

        DivisionManager divisionManager = DivisionManager.instance;
        // The top division shows its own badge with no number; every other division shows a tinted
        // badge with its number in white.
        if(divisionManager.IsMaxDivision(division)){
            topDivisionImage.gameObject.SetActive(true);
            normalDivisionImage.gameObject.SetActive(false);
            divisionText.gameObject.SetActive(false);
        }else{
            topDivisionImage.gameObject.SetActive(false);
            normalDivisionImage.gameObject.SetActive(true);
            Color color = divisionManager.GetColor(newDivision);
            normalDivisionImage.color = color;
            divisionText.gameObject.SetActive(true);
            divisionText.text = newDivision.ToString();
            divisionText.color = Color.white;
        }
    }

    /// <summary>
    /// Target of the string-named Invoke in RetarAmigo, so renaming it breaks the timeout.
    /// </summary>
    void TimeOutReto()
    {
        CancelarReto();
    }

    IEnumerator FadeTo(float aValue, float aTime)
     {
         float alpha = canvasGroup.alpha;
         // t moves from 0 toward 1 by deltaTime / aTime per frame, so the fade spans about aTime
         // seconds; with aTime 1 at 60 fps each step adds about 0.017.
         for (float t = 0.0f; t < 1.0f; t += Time.deltaTime / aTime)
         {
             canvasGroup.alpha = Mathf.Lerp(alpha, aValue, t);
             yield return null;
         }
    }

}
