/*
 * Runs the daily rewards overlay. Each time it is enabled, it reads the user's DailyRewardsManager
 * and opens one block: the waiting countdown, a just-completed notice, reward collection or the
 * three-mission list. It may then hide itself. Setup titles and tints the panel, hides every block
 * and opens the chosen one, recording it in currentSection. Update reads currentSection to refresh
 * the countdown or the replace button each frame. Replacing a mission or claiming the reward goes
 * through ServicesDailyRewards, whose callbacks call Reload so that the same choice runs again on
 * the new data.
 */
using UnityEngine;
using UnityEngine.UI;

public class DailyRewardOverlayController : MonoBehaviour
{
    /// <summary>
    /// Assigned in OnEnable, so it stays null until the overlay has been enabled once;
    /// DailyRewardsHomeButton and the service callbacks dereference it.
    /// </summary>
    public static DailyRewardOverlayController instance;

    private enum Sections
    {
        None,Waiting,Finished,Recoger,Missions
    }    

    [Header("Bloques")]
    public GameObject WaitingBlock;                 
    public GameObject Finished1Block;               
    public GameObject RecogerBlock;                 
    public GameObject MisionesBlock;                
    public GameObject ReemplazarBlock;              

    [Header("Generales")]
    public GameObject goHeader;                     
    public Text txHeaderTitle;                      
    public TeamLogoAdapter logo;                    
    public GameObject btnClose;                     

    public Image[] ElementosTintables;              

    [Header("Bloque Esperando")]
    public Text txTiempoRestanteEspera;                       

    [Header("Bloque Misiones")]
    public GameObject goReemplazar;                                 
    public GameObject goReemplazarWaiting;                          
    public Text txReemplazarTime;                                   

    public GameObject goRewardsFull;                
    public GameObject goRewardsHalf;                
    public Text txRewardText;                       
    public CardUI cartaRecompensa;                  

    public ItemListadoMisiones mision1;             
    public ItemListadoMisiones mision2;             
    public ItemListadoMisiones mision3;             

    [Header("Bloque Reemplazar")]
    public ItemListadoMisiones mision1Reemplazar;   
    public ItemListadoMisiones mision2Reemplazar;   
    public ItemListadoMisiones mision3Reemplazar;   

    [Header("Bloque Esperando")]
    public GameObject goRewardsFullRecoger;         
    public GameObject goRewardsHalfRecoger;         
    public Text txRewardTextRecoger;                
    public CardUI cartaRecompensaRecoger;           

    /// <summary>
    /// Update switches on this; None stops every per-frame refresh.
    /// </summary>
    Sections currentSection;                        
    /// <summary>
    /// Set by SetupCompletada and never reset here; while it is true, the closing check in OnEnable
    /// no longer hides the overlay.
    /// </summary>
    bool misionCompletada;                          
    /// <summary>
    /// True only during the first OnEnable. That pass opens a block only when there is news, and
    /// every later pass shows the current state.
    /// </summary>
    bool autoOpen = true;
    /// <summary>
    /// Makes the first OnEnable hide the overlay even when a block was set up, unless a
    /// just-completed notice was shown; it is cleared once that hide happens.
    /// </summary>
    bool unaVez = true;

    /// <summary>
    /// Re-runs the enable logic on the latest User data without toggling the GameObject.
    /// </summary>
    public void Reload()
    {
        OnEnable();
    }

    void OnEnable()
    {
        DailyRewardsManager data = User.instance.dailyRewardsData;

        instance = this;

        currentSection = Sections.None;

        // First pass, with missions present: open Recoger when all are done, Finished when one was
        // just completed, or the list only if the manager flags the batch as new. AnyNewMission
        // clears that flag as it reads it. On the first pass with no missions, nothing opens.
        if (autoOpen && !data.IsWaiting())
        {
            if (data.AreAllCompleted())
            {
                Setup(Sections.Recoger);                
            }
            else if (data.AnyJustDone())
            {
                Setup(Sections.Finished);
            }
            else if (data.AnyNewMission())
            {
                Setup(Sections.Missions);
            }
        }
        else if (!autoOpen)
        {
            // Later passes always show something. With missions, they use the same priority but
            // fall back to the list. With none, they show the countdown, or fetch again if nextDay
            // has already passed.
            if (data.missions.Count > 0)
            {
                if (data.AreAllCompleted())
                {
                    Setup(Sections.Recoger);
                }
                else if (data.AnyJustDone())
                {
                    Setup(Sections.Finished);
                }
                else
                {
                    Setup(Sections.Missions);
                }
            } else
            {
                // The countdown has already expired, so new data is requested and no block is
                // shown; GeneralCB calls Reload when the response arrives.
                if (data.nextDay < System.DateTime.Now)
                {
                    ServicesDailyRewards.GetData();
                    HideBlocks();
                    return;
                }
                else
                {
                    Setup(Sections.Waiting);
                }
            }
        }

        // From here on, every enable or Reload takes the !autoOpen branch.
        autoOpen = false;

        // Hides the overlay when nothing opened, and also on the very first pass even if a block
        // was set up; in either case a shown just-completed notice keeps it visible.
        if (currentSection == Sections.None || unaVez)
        {
            if (!misionCompletada)
            {
                unaVez = false;
                Hide();
            }
        }
            
    }

    /// <summary>
    /// HideBlocks runs before the switch so that only the chosen block stays active; it also turns
    /// back on the close button and header that SetupRecoger or ShowReemplazar may have turned off.
    /// </summary>
    void Setup(Sections section)
    {
        SetupGeneralItems();

        ApplyColores();

        HideBlocks();      

        switch(section)
        {
            case Sections.Waiting:
                SetupWaiting();
                break;
            case Sections.Finished:
                SetupCompletada();
                break;
            case Sections.Recoger:
                SetupRecoger();
                break;
            case Sections.Missions:
                SetupMisiones();
                // Requests a video when the list opens; ReplaceSlot later calls ShowVideo on the
                // same FyberPRINOTRA instance for franchises other than AtleticoDeMadrid.
                FyberPRINOTRA.instance.RequestVideo(false);
                break;                
        }
    }

    /// <summary>
    /// Deactivating the GameObject stops Update; the banner, which DailyRewardsHomeButton hides
    /// when it opens the overlay, is shown again if it exists.
    /// </summary>
    public void Hide()
    {
        gameObject.SetActive(false);

        if (Banner.instance != null)
        {
            Banner.instance.MostrarBanner();
        }        
    }

    /// <summary>
    /// Only Waiting and Missions need work every frame, because the countdown text and the
    /// availability of the replace button depend on the current time.
    /// </summary>
    void Update()
    {
        switch (currentSection)
        {
            case Sections.Waiting:
                UpdateWaitingTime();
                break;
            case Sections.Finished:
                break;
            case Sections.Recoger:
                break;
            case Sections.Missions:
                UpdateReemplazarButton();
                break;
        }        
    }

    void HideBlocks()
    {
        WaitingBlock.SetActive(false);
        Finished1Block.SetActive(false);        
        RecogerBlock.SetActive(false);
        MisionesBlock.SetActive(false);
        ReemplazarBlock.SetActive(false);
        btnClose.SetActive(true);
        goHeader.SetActive(true);
    }

    void SetupGeneralItems()
    {
        DailyRewardsManager data = User.instance.dailyRewardsData;
        // The special title is used when any mission is flagged special.
        if (data.IsSpecial())
        {
            txHeaderTitle.text = I18NDictionary.Get("daily_rewards_special_title");
        } else
        {
            txHeaderTitle.text = I18NDictionary.Get("daily_rewards_title");
        }        

        logo.Setup(User.GetFranchiseID());
    }

    void SetupWaiting()
    {
        currentSection = Sections.Waiting;
        WaitingBlock.SetActive(true);        
        UpdateWaitingTime();
    }

    void SetupMisiones()
    {
        currentSection = Sections.Missions;
        MisionesBlock.SetActive(true);

        DailyRewardsManager data = User.instance.dailyRewardsData;

        // Requires at least three missions in the list, because the index access throws otherwise;
        // a fourth or later mission is not listed.
        mision1.Init(data.missions[0], 1, false);
        mision2.Init(data.missions[1], 2, false);
        mision3.Init(data.missions[2], 3, false);

        // Sums the coin rewards of every mission. If any mission rewards a player, the first such
        // card is shown and its name is appended, e.g. "300 COINS + Name". The full layout is used
        // with a card and the half layout without one.
        txRewardText.text = data.GetTotalRewardCoins() + " COINS";

        int playerId = data.GetPlayerRewardID();
        bool hasPlayerReward = playerId != DailyRewardsManager.EMPTY_PLAYER_ID;
        goRewardsFull.SetActive(hasPlayerReward);
        goRewardsHalf.SetActive(!hasPlayerReward);

        if (playerId != DailyRewardsManager.EMPTY_PLAYER_ID)
        {
            CardData sendCardData = CardRepository.GetCardData(playerId);
            cartaRecompensa.Init(sendCardData);
            txRewardText.text += " + " +  sendCardData.Name;
        }
    }

    void UpdateReemplazarButton()
    {
        DailyRewardsManager data = User.instance.dailyRewardsData;
        // The replace button appears only once nextReplace has passed; until then the waiting
        // variant shows the time left.
        bool canReplace = data.nextReplace < System.DateTime.Now;
        goReemplazar.SetActive(canReplace);
        goReemplazarWaiting.SetActive(!canReplace);
        txReemplazarTime.text = data.nextReplace.RemainingToCompactString();
    }

    void UpdateWaitingTime()
    {
        DailyRewardsManager data = User.instance.dailyRewardsData;
        txTiempoRestanteEspera.text = data.nextDay.RemainingToCompactString(); 

        // When the countdown ends, fresh data is fetched once and the blocks are hidden. The
        // reload happens in the service callback.
        if (data.nextDay < System.DateTime.Now)
        {
            // Resetting to None is what keeps Update from calling this again on the next frame
            // while the request is pending.
            currentSection = Sections.None;
            ServicesDailyRewards.GetData();
            UIOverlayManager.CreateTimedSpinner();
            HideBlocks();
        }
    }

    void SetupCompletada()
    {
        currentSection = Sections.Finished;
        // Clearing every recienCompleta flag means the next Reload no longer picks Finished and
        // goes to Recoger or the list instead.
        User.instance.dailyRewardsData.ClearJustDone();
        Finished1Block.SetActive(true);
        misionCompletada = true;
    }

    void SetupRecoger()
    {
        DailyRewardsManager data = User.instance.dailyRewardsData;
        currentSection = Sections.Recoger;
        RecogerBlock.SetActive(true);
        // The close button stays hidden until a later Setup runs HideBlocks.
        btnClose.SetActive(false);
        Color color = FranchiseUtil.GetColorPrincipalTeam(User.GetFranchiseID());
        // Wraps the label in a rich-text colour tag built from the franchise colour's RGB hex,
        // e.g. <color=#RRGGBB>label</color>, followed by the coin total and any card name.
        txRewardTextRecoger.text = "<color=#" + ColorUtility.ToHtmlStringRGB(color) + ">" + I18NDictionary.Get("Recompensa") + "</color> ";
        txRewardTextRecoger.text += data.GetTotalRewardCoins() + " COINS";
        int playerId = data.GetPlayerRewardID();
        bool hasPlayerReward = playerId != DailyRewardsManager.EMPTY_PLAYER_ID;
        goRewardsFullRecoger.SetActive(hasPlayerReward);
        goRewardsHalfRecoger.SetActive(!hasPlayerReward);

        if (playerId != DailyRewardsManager.EMPTY_PLAYER_ID)
        {
            CardData sendCardData = CardRepository.GetCardData(playerId);
            cartaRecompensaRecoger.Init(sendCardData);
            txRewardTextRecoger.text += " + " + sendCardData.Name;
        }
    }

    /// <summary>
    /// Swaps the list for the replace view and hides the header; HideReemplazar undoes exactly
    /// these three changes.
    /// </summary>
    public void ShowReemplazar()
    {
        MisionesBlock.SetActive(false);
        ReemplazarBlock.SetActive(true);
        goHeader.SetActive(false);
        SetupMisionesReemplazar();
    }

    public void HideReemplazar()
    {
        MisionesBlock.SetActive(true);
        ReemplazarBlock.SetActive(false);
        goHeader.SetActive(true);
    }

    /// <summary>
    /// Incomplete missions fill the slots from the front, and one slot per completed mission is
    /// hidden from the back. With missions A done, B and C open: slots 0 and 1 show B (number 2)
    /// and C (number 3), and slot 2 is hidden. A slot hidden before is shown again when it is filled.
    /// </summary>
    void SetupMisionesReemplazar()
    {
        ItemListadoMisiones[] slotsReemplazo = new ItemListadoMisiones[]
        {
            mision1Reemplazar,mision2Reemplazar,mision3Reemplazar
        };
        int slot = 0;
        int index = 0;
        // Counts down from the last slot while slot counts up; with three missions, each mission
        // uses exactly one slot from one end, so the two indices never overlap.
        int destroyIndex = 2;
        DailyRewardsManager data = User.instance.dailyRewardsData;
        foreach(DailyRewardMission mission in data.missions)
        {
            if (!mission.completa)
            {
                slotsReemplazo[slot].gameObject.SetActive(true);
                slotsReemplazo[slot++].Init(mission, index + 1, true);
            } else
            {
                slotsReemplazo[destroyIndex--].gameObject.SetActive(false);
            }
            index++;
        }

    }

    /// <summary>
    /// Replaces only the RGB values with the franchise colour and keeps each image's own alpha, so
    /// translucent elements stay translucent.
    /// </summary>
    void ApplyColores()
    {
        Color color = FranchiseUtil.GetColorPrincipalTeam(User.GetFranchiseID());

        foreach (Image image in ElementosTintables)
        {
            image.color = new Color(color.r, color.g, color.b, image.color.a);
        }            
    }

    /// <summary>
    /// slot is the position among incomplete missions as SetupMisionesReemplazar lays them out, not
    /// an index into missions; DoReplaceSlot maps it back. Any value other than 0 or 1 is treated
    /// as 2. For AtleticoDeMadrid the replacement runs at once; other franchises pass it to
    /// ShowVideo as the callback.
    /// </summary>
    public void ReplaceSlot(int slot)
    {
        // The spinner is destroyed in GeneralCB, which ReplaceCB reaches when the replace request
        // returns.
        UIOverlayManager.CreateTimedSpinner();
        FyberPRINOTRA fyber = FyberPRINOTRA.instance;

        if (slot == 0)
        {
            if (Services.instance.currentFranchise == Franchises.AtleticoDeMadrid)
            {
                ReplaceSlot0();
            }
            else
            {
                fyber.ShowVideo(ReplaceSlot0);
            }
        }            
        else if (slot == 1)
        {
            if (Services.instance.currentFranchise == Franchises.AtleticoDeMadrid)
            {
                ReplaceSlot1();
            }
            else
            {
                fyber.ShowVideo(ReplaceSlot1);
            }
        }            
        else
        {
            if (Services.instance.currentFranchise == Franchises.AtleticoDeMadrid)
            {
                ReplaceSlot2();
            }
            else
            {
                fyber.ShowVideo(ReplaceSlot2);
            }
        }
        SoundMenu.instance.RestoreMusicVolume();
    }

    /// <summary>
    /// Parameterless wrappers, so that each slot can be handed to ShowVideo as a callback.
    /// </summary>
    void ReplaceSlot0()
    {
        DoReplaceSlot(0);
    }

    void ReplaceSlot1()
    {
        DoReplaceSlot(1);
    }

    void ReplaceSlot2()
    {
        DoReplaceSlot(2);
    }

    

    /// <summary>
    /// Counts only incomplete missions, which matches the slot layout: with A done and B and C
    /// open, slot 1 skips A, passes B at i 0 and picks C at i 1. If no mission matches, no request
    /// is sent. The blocks are hidden either way, until the response triggers Reload.
    /// </summary>
    void DoReplaceSlot(int slot)
    {
        int i = 0;
        foreach(DailyRewardMission mission in User.instance.dailyRewardsData.missions)
        {
            if (!mission.completa)
            {
                if (i == slot)
                {
                    ServicesDailyRewards.Replace(mission);
                    break;
                }
                i++;
            }            
        }
        HideBlocks();            
    }

    /// <summary>
    /// Sends the claim and hides the overlay without waiting; RewardCB credits the coins and the
    /// card.
    /// </summary>
    public void GetReward()
    {
        ServicesDailyRewards.ReceiveReward();
        UIOverlayManager.CreateTimedSpinner();
        Hide();
    }
}
