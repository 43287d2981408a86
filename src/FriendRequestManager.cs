/*
 * Holds the state of a single friend challenge, sent or received, in a lazily created singleton
 * outside the scene graph. An outgoing challenge creates a Photon private match and tells the
 * friend through Services. An incoming one opens or reuses the challenge overlay, and accepting it
 * joins the friend's private match. Both directions end in OnFrientAcceptedRequest, which loads
 * Game. CancelRequest clears the state and either declines the open overlay or closes the private
 * match.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public class FriendRequestManager
{
    /// <summary>
    /// True while an incoming challenge is shown or being accepted; further incoming requests are
    /// ignored meanwhile.
    /// </summary>
    private bool retado = false;
    /// <summary>
    /// The row that sent the outgoing challenge, or null when none is out.
    /// </summary>
    private Amigo friendRequesting = null;
    private static FriendRequestManager instance;
    /// <summary>
    /// Shared by both directions: the challenged friend's id when sending, the challenger's when
    /// receiving.
    /// </summary>
    private string friendRequestIdFB;

    public static FriendRequestManager GetInstance()
    {
        if(instance == null)
        {
            instance = new FriendRequestManager();
        }
        return instance;
    }

    private void ShowReceivedRequest()
    {
        // In these scenes the request is dropped and retado stays false, so a later request can
        // still show.
        if(!IsReadyDisplayMessage()){
            return;
        }
        var friendFbData = FacebookFacade.GetFriendData(this.friendRequestIdFB);
        if(friendFbData == null)
        {
            UIOverlayManager.CreateErrorOverlay("Friend not found; ID =#" + this.friendRequestIdFB + "#");
            return;
        }
        this.retado = true;

        if(UIOverlayHasSidoRetado.instance == null)
        {
            // The first challenge creates the overlay; a later one only points the open overlay at
            // the newest challenger.
            UIOverlayManager.CrearOverlayReto(friendFbData, this.friendRequestIdFB);
        }else{
            UIOverlayHasSidoRetado.instance.SetFBID(this.friendRequestIdFB);
        }   
    }

    private bool IsReadyDisplayMessage(){
        var sceneName = SceneManager.GetActiveScene().name;
        if (
            sceneName.Equals("Game") || 
            sceneName.Equals("Tutorial") ||
            sceneName.Equals("Loading") ||
            sceneName.Equals("TeamSelector")
        ){
            return false;    
        }
        return true;
    }

    public void ReceiveMatchRequest(string fbID)
    {
        // Ignored while a challenge is already shown or a payment is running.
        if(retado || Payments.instance.IsPaying()){
            return;
        }
        this.friendRequestIdFB = fbID;
        ShowReceivedRequest();
    }

    public bool SendMatchRequest(string ID, Amigo friendRequesting)
    {
        this.friendRequestIdFB = ID;
        this.friendRequesting = friendRequesting;


        PhotonManager photonManager = PhotonManager.instance;
        //Se crea una match privada
        if (photonManager.CreatePrivateMatch(ID))
        {   
            // Fires when the friend joins the private match.
            photonManager.AddObserver(PhotonManager.Events.PlayerConnected, this.OnFrientAcceptedRequest);
            Services.instance.SendMatchRequest(ID);
            return true;
        }
        // A false result makes the calling row undo its challenge.
        return false;
    }
    
    private void OnFrientAcceptedRequest()
    {
        // Shared by sender and receiver; if the match cannot start, the request is withdrawn and
        // an error shown.
        if (!NetworkManager.instance.IsReadyToStartMatch())
        {
            this.CancelRequest();
            UIOverlayManager.CreateErrorOverlay("Match is no longer available");
        }
        else
        {
			PhotonNetwork.isMessageQueueRunning = false;
            SceneManager.LoadScene("Game");
        }
    }

    public void AcceptMatchRequest(string ID)
    {
        PhotonManager photonManager = PhotonManager.instance;
        // Registered before the join so the JoinedRoom event reaches it.
        photonManager.AddObserver(PhotonManager.Events.JoinedRoom, this.OnFrientAcceptedRequest);
        if(!photonManager.JoinPrivateMatch(ID))
        {
            // A failed join resets the state so that new challenges are accepted.
            friendRequesting = null;
            retado = false;
        }
    }

    public void CancelRequest()
    {
        friendRequesting = null;
        retado = false;

        // The nested RechazarReto calls this method again after clearing the overlay instance, so
        // that second pass reaches CancelPrivateMatch.
        if(!PhotonManager.isPrivateMatch && UIOverlayHasSidoRetado.instance != null)
        {
            // Goes as a declined challenge does, which cancels the request.
            UIOverlayHasSidoRetado.instance.RechazarReto();
            return;
        } 

        PhotonManager photonManager = PhotonManager.instance;
        photonManager.CancelPrivateMatch();
    }

    public void CancelRequestingMatch()
    {
        // Needs an outgoing challenge (IsSendingARequest); the row's CancelarReto calls
        // CancelRequest back.
        this.friendRequesting.CancelarReto();
    }

    /// <summary>
    /// Clears the state without touching the Photon match.
    /// </summary>
    public void FinishRequest(){
        this.retado = false;
        this.friendRequesting = null;
    }

    public bool IsSendingARequest()
    {
        return friendRequesting!=null;
    }

    public bool IsAcceptingARequest()
    {
        return retado;
    }
}
