/*
 * Holds the user's daily mission state, built from a server JSON response, and answers the
 * overlay's questions about it. The constructor parses the missions and turns the relative
 * next_day and next_replace second counts into local times. It also flags the batch as new when
 * every mission is marked first time. After a match, ProgressMissions advances the incomplete
 * missions according to their type and marks those that just reached their target; the overlay
 * reads those marks and then clears them. Reward totals add up the coin rewards of all missions
 * and take the first player reward found.
 */
using SimpleJSON;
using System;
using System.Collections.Generic;
using UnityEngine;

public class DailyRewardsManager
{
    public const int EMPTY_PLAYER_ID = -1;

    public List<DailyRewardMission> missions;
    public DateTime nextDay;
    public DateTime nextReplace;
    /// <summary>
    /// Read once and reset by AnyNewMission, so only the first check after loading can see true.
    /// </summary>
    public bool newMisions;

    public DailyRewardsManager(JSONNode data)
    {
        missions = new List<DailyRewardMission>();

        // A null node leaves an empty list, which IsWaiting treats as waiting, and leaves nextDay
        // at DateTime's default, which is already past, so the overlay fetches again.
        if (data == null)
        {
            return;
        }

        if (data["missions"] != null)
        {
            foreach (JSONNode missionNode in data["missions"].Childs)
            {
                missions.Add(new DailyRewardMission(missionNode));
            }
        }
        // The server sends seconds from now; for example, next_day 3600 becomes the current local
        // time plus one hour.
        nextDay = DateTime.Now.AddSeconds(data["next_day"].AsDouble);
        nextReplace = DateTime.Now.AddSeconds(data["next_replace"].AsDouble);

        SendNewMissionsMetrics();
    }

    /// <summary>
    /// Counts missions whether or not they are completed.
    /// </summary>
    public int GetTotalRewardCoins()
    {
        int reward = 0;
        foreach (DailyRewardMission mission in missions)
        {
            if (mission.reward.GetTypeReward() == RewardTypes.Coins)
            {
                reward += mission.reward.GetQuantity();
            }
        }
        return reward;
    }

    /// <summary>
    /// Only the first mission with a player reward counts; later ones are ignored.
    /// </summary>
    public int GetPlayerRewardID()
    {
        foreach (DailyRewardMission mission in missions)
        {
            int playerReward = mission.GetPlayerId();
            if (playerReward != EMPTY_PLAYER_ID)
            {
                return playerReward;
            }
        }
        return EMPTY_PLAYER_ID;
    }

    public bool IsSpecial()
    {
        foreach (DailyRewardMission mission in missions)
        {
            if (mission.isSpecial)
            {
                return true;
            }            
        }
        return false;
    }

    public bool AreAllCompleted()
    {
        // TrueForAll is true on an empty list; the overlay checks IsWaiting or the mission count
        // before calling this.
        return missions.TrueForAll(mis => mis.completa);
    }

    public bool AnyJustDone()
    {
        foreach (DailyRewardMission mission in missions)
        {
            if (mission.recienCompleta)
            {
                return true;
            }
        }
        return false;
    }

    public bool AnyNewMission()
    {
        bool newMission = newMisions;
        newMisions = false;
        return newMission;
    }

    public void ClearJustDone()
    {
        foreach (DailyRewardMission mission in missions)
        {
            mission.recienCompleta = false;
        }
    }

    public bool IsWaiting()
    {
        return missions == null || missions.Count == 0;
    }

    public void ClearMisiones()
    {
        missions.Clear();
    }    

    public void SendMetricsOnCompletedMissions()
    {
        foreach (DailyRewardMission mission in missions)
        {
            if (!mission.recienCompleta)
            {
                continue;
            }

            int playerReward = mission.GetPlayerId();
            if (playerReward == EMPTY_PLAYER_ID)
            {
                continue;
            }  
        }
    }

    /// <summary>
    /// Completed missions are skipped, so their quantity stops changing. recienCompleta is set only
    /// on the match that crosses the target. Nothing happens while Config.areDailyRewardsOpen is
    /// false.
    /// </summary>
    public void ProgressMissions(MatchStatisticsForRewards stats)
    {
        if (!Config.areDailyRewardsOpen)
        {
            return;
        }

        foreach (DailyRewardMission mission in missions)
        {
            if (!mission.completa)
            {
                ProgressMission(mission, stats);
                if (mission.completa)
                {
                    mission.recienCompleta = true;
                }
            }
        }
    }

    /// <summary>
    /// The type selects the rule: some types count wins, draws or tournament games, some add the
    /// local score or the flips, and streak types reset to 0 when their condition fails. Unknown
    /// types leave quantity unchanged.
    /// </summary>
    public void ProgressMission(DailyRewardMission mision, MatchStatisticsForRewards stats)
    {
        switch (mision.type)
        {
            case 1:
                if (stats.PartidoGanado)
                {
                    mision.quantity++;
                }
                break;
            case 2:
                if (stats.PartidoGanado && stats.isFriend)
                {
                    mision.quantity++;
                }
                break;
            case 3:
                if (stats.PartidoGanado && stats.isTorneo)
                {
                    mision.quantity++;
                }
                break;
            // Win streak: with a target of 3, the results W, W, L leave 0, and then W, W, W reach
            // 3.
            case 4:
                if (stats.PartidoGanado)
                {
                    mision.quantity++;
                } else
                {
                    mision.quantity = 0;
                }
                break;
            case 5:
                if (stats.PartidoEmpatado)
                {
                    mision.quantity++;
                }
                break;
            case 6:
                if (stats.PartidoEmpatado)
                {
                    mision.quantity++;
                }
                else
                {
                    mision.quantity = 0;
                }
                break;
            case 7:
                if (stats.isTorneo)
                {
                    mision.quantity++;
                }
                break;
            case 8:
                if (stats.PartidoGanado && stats.isUltimaRondaTorneo)
                {
                    mision.quantity++;
                }
                break;
            case 9:
                mision.quantity += stats.localScore;
                break;
            case 10:
                if (stats.isFriend)
                {
                    mision.quantity += stats.localScore;
                }
                break;
            case 11:
                if (stats.isTorneo)
                {
                    mision.quantity += stats.localScore;
                }
                break;
            // Types 12 and 15 assign instead of adding, so a single match must reach the target on
            // its own; a lower score in a later match overwrites the earlier value.
            case 12:
                mision.quantity = stats.localScore;
                break;
            case 13:
                mision.quantity += stats.doubleFlips;
                break;
            case 14:
                mision.quantity += stats.tripleFlips;
                break;
            case 15:
                mision.quantity = stats.doubleFlips;
                break;            
        }
    }

    /// <summary>
    /// Flags the batch as new only when every mission arrives with first_time set, which is also
    /// true for an empty list; then it clears each first-time flag.
    /// </summary>
    public void SendNewMissionsMetrics()
    {
        newMisions = missions.TrueForAll(m => m.primeraVez);
        foreach(DailyRewardMission mission in missions)
        {
            if (mission.primeraVez)
            {
                mission.primeraVez = false;
            }
        }
    }

    /// <summary>
    /// Input for one match. Win and draw are derived from the two scores: 2-1 is a win, 1-1 a draw,
    /// and 0-1 neither.
    /// </summary>
    public class MatchStatisticsForRewards
    {
        public int localScore;
        public int awayScore;
        public int doubleFlips;
        public int tripleFlips;
        public bool isTorneo;
        public bool isUltimaRondaTorneo;
        public bool isFriend;

        public bool PartidoGanado
        {
            get
            {
                return localScore > awayScore;
            }
        }

        public bool PartidoEmpatado
        {
            get
            {
                return localScore == awayScore;
            }
        }

        /// <summary>
        /// Only the two flip counts are written to the form.
        /// </summary>
        public void SetFormVariables(WWWForm form)
        {
            form.AddField("double_flips", doubleFlips);
            form.AddField("triple_flips", tripleFlips);
        }

        public string ToJSON()
        {
            return JsonUtility.ToJson(this);
        }
    }
}
