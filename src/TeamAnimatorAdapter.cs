/*
 * Gives the team logo the animator controller set in the inspector for a franchise, or for the
 * current one when Setup gets 0.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using System; 

public class TeamAnimatorAdapter : MonoBehaviour {

    [System.Serializable]
    public struct TeamSelectorConfirmacionLogoPosition
    {
        public Franchises franquicia;
        public RuntimeAnimatorController animatorTeam;
    }

    public Animator teamLogo;

    public List<TeamSelectorConfirmacionLogoPosition> teamLogos;

    void Awake()
    {
        Setup(0);
    }

    public void Setup(int teamId, Color? color = null)
    {

        if (teamId == 0)
        {
            teamId = (int)Services.instance.currentFranchise;
        }

        TeamSelectorConfirmacionLogoPosition teamLogoPosition = new TeamSelectorConfirmacionLogoPosition();

        // The last match wins; with no match, the default entry's null controller is assigned.
        foreach (TeamSelectorConfirmacionLogoPosition logo in teamLogos)
        {
            if ((int)logo.franquicia == teamId)
            {
                teamLogoPosition = logo;
            }
        }

        teamLogo.runtimeAnimatorController = teamLogoPosition.animatorTeam;
    }
}
