/*
 * Holds one daily mission parsed from a server JSON node: its progress counter, its target, its
 * reward and the flags that the manager and the overlay read. Completion is worked out on every
 * read from quantity against quantityRequired, so raising quantity is all it takes to complete the
 * mission.
 */
using SimpleJSON;
using UnityEngine;

public class DailyRewardMission
{
    public int id;
    public int level;
    public int type;
    public int quantityRequired;
    public int quantity;
    public RewardPRINOTRA reward;
    public bool isSpecial;
    public bool primeraVez;

    /// <summary>
    /// Set by DailyRewardsManager.ProgressMissions on the match that brings the mission to its
    /// target, and cleared by ClearJustDone.
    /// </summary>
    public bool recienCompleta;

    public DailyRewardMission(JSONNode data)
    {
        id = data ["id"].AsInt;
        level = data ["level"].AsInt;
        type = data ["type"].AsInt;
        quantityRequired = data ["quantity_required"].AsInt;
        quantity = data ["quantity"].AsInt;
        reward = new RewardPRINOTRA(data["reward"]);
        isSpecial = data ["is_special"].AsBool;
        primeraVez = data ["first_time"].AsBool;
    }

    public bool completa
    {
        get
        {
            return quantity >= quantityRequired;
        }
    }

    /// <summary>
    /// For a player reward, the reward quantity is the card id and the card's name is returned.
    /// </summary>
    public string GetRecompensaString()
    {
        switch (reward.GetTypeReward())
        {
            case RewardTypes.Coins:
                return reward.GetQuantity() + " COINS";            
            case RewardTypes.Player:
                CardData d = CardRepository.GetCardData(reward.GetQuantity());
                return d.Name;

            default:
                return "no reward";                
        }
    }

    /// <summary>
    /// Any reward type other than Player gives EMPTY_PLAYER_ID (-1), which callers use to mean "no
    /// player reward".
    /// </summary>
    public int GetPlayerId()
    {
        if (reward.GetTypeReward() == RewardTypes.Player)
        {
            return reward.GetQuantity();
        }
        return DailyRewardsManager.EMPTY_PLAYER_ID;
    }
}
