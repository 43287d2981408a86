/*
 * Keeps tournament progress in static fields that survive scene loads: registration status,
 * current round, that round's result, rival image ids and a reward list. Init overwrites the
 * progress fields from a server node, while SignIn, WinMatch, DrawMatch, LoseMatch and
 * CollectReward change them locally.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Tournament{

	public static TournamentStatus status = TournamentStatus.unregistered;
	public static TournamentRound round = TournamentRound.quarterFinals;
	public static TournamentRoundStatus roundStatus = TournamentRoundStatus.notPlayed;
	/// <summary>
	/// Only AddReward grows this list, and nothing here clears it, so repeated additions
	/// accumulate.
	/// </summary>
	private static List<RewardPRINOTRA> rewardList = new List<RewardPRINOTRA>();
	public static List<string> rivalImages;
	public static Dictionary<int, CardData> lineup;

	public static void Init(SimpleJSON.JSONNode data)
	{
        // Server integers are cast directly to the enums; int.Parse throws on an empty or
        // non-numeric value.
        round = (TournamentRound) int.Parse(data["round"].Value);
		roundStatus = (TournamentRoundStatus)int.Parse(data["round_status"].Value);
		status = (TournamentStatus)int.Parse(data["status"].Value);
		string stringList = data["id_fb_rivals"].Value;
		string[] stringSeparators = new string[] { "," };
		string[] words = stringList.Split(stringSeparators, StringSplitOptions.RemoveEmptyEntries);
		// Replaced on each Init. The order matters: TournamentController maps indices 0, 1 and 2
		// to the quarter-final, semi-final and final photo slots.
		rivalImages = new List<string>();
		foreach (string word in words)
		{
			rivalImages.Add(word);
		}
	}

	public static void AddReward(RewardTypes type,int quantity){
		rewardList.Add(new RewardPRINOTRA(type,quantity));
	}

    /// <summary>
    /// Throws if position is outside the list.
    /// </summary>
    public static RewardPRINOTRA GetReward(int position)
	{
		return rewardList[position];
	}

	public static List<RewardPRINOTRA> GetRewardList(){
		return rewardList;
	}

	public static void SignIn(){
		roundStatus = TournamentRoundStatus.notPlayed;
		round = TournamentRound.quarterFinals;
		status = TournamentStatus.registered;
	}

	public static void WinMatch(){
		roundStatus = TournamentRoundStatus.won;
		// Below the final, a win moves to the next enum value and resets its result, so
		// quarterFinals/won becomes semiFinals/notPlayed. At the final the status stays won.
		if (round < TournamentRound.final) {
			round = round + 1;
			roundStatus = TournamentRoundStatus.notPlayed;
		}
	}

	public static void DrawMatch(){
		roundStatus = TournamentRoundStatus.notPlayed;
	}

	public static void LoseMatch(){
		roundStatus = TournamentRoundStatus.lost;
	}

	public static void CollectReward(){
		status = TournamentStatus.unregistered;
		// Also records a played tournament with GPGServices each time a reward is collected.
		GPGServices.AddTournamentPlayed ();
	}

}//end class
