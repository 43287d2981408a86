/*
 * The local human player in a match: it forwards card removal to its HandManager, loads its
 * line-up, and plays automatically when the player is away. The line-up comes from the tournament
 * cards in a non-tutorial tournament match, and from the normal line-up otherwise. Automatic moves
 * take a random card from the hand and let the BotAI choose where it goes, up to
 * GameManager.maxAfkTurns consecutive times, after which the turn is simply ended.
 */
using UnityEngine;
using System.Collections.Generic;
using CorePush;

public class UserPlayer : Player {

    public HandManager hand;
    public BotAI ai;

    public override void DestroyCard(CardUI c)
    {
        hand.DestroyCard(c);
    }

    /// <summary>
    /// Copies the chosen dictionary into a new one, so removing cards from remainingLineUpCards
    /// during the match leaves the User's stored line-up untouched.
    /// </summary>
    public override void LoadLineUp() 
    {
		if(!hand.gameManager.IsTutorial() && PhotonManager.isTournamentMatch){
			remainingLineUpCards = new Dictionary<int, CardData> (User.tournamentLineUpCards);	
		}else{
			remainingLineUpCards = new Dictionary<int, CardData> (User.lineUpCards);	
		}
    }

    /// <summary>
    /// The counter is incremented before the check. With maxAfkTurns at 3, the first three calls
    /// play a card and the fourth ends the turn. The timeout is logged in both cases except in the
    /// tutorial.
    /// </summary>
    public override void PlayAFK()
    {
        afkPlayCounter++;
        if( afkPlayCounter <= GameManager.maxAfkTurns )
        {
            CardUI card = hand.GetRandomCard();
            hand.gameManager.GetBoardManager().PlayCard(card, ai.choosePlayForUser(card));
        }
        else
        {
            hand.gameManager.EndTurn();
        }

        if ( !hand.gameManager.IsTutorial() )
        {
            AnalyticsPRINOTRA.Movement_time_out(User.league,User.stars);
        }
    }

    /// <summary>
    /// In the tutorial this returns the first card the dictionary enumerates instead of a random
    /// one, or null when no cards remain. Outside the tutorial it defers to Player.
    /// </summary>
    protected override CardData GetRandomCard()
    {
        if( GameManager.instance.IsTutorial() )
        {
            foreach( CardData cardData in remainingLineUpCards.Values )
            {
                return cardData;
            }

            return null;
        }
       return base.GetRandomCard();
   }
}
