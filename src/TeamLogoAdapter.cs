/*
 * Shows a franchise crest from Resources in a UI Image. PonerEquipos rebuilds the list with one
 * entry per franchise, all sharing the position and width of the entry at index 1. It runs on
 * Awake and again in each Setup.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using System;

public class TeamLogoAdapter : MonoBehaviour {

    [System.Serializable]
    public struct TeamSelectorConfirmacionLogoPosition
    {
        public Franchises franquicia;
        public float posX;
        public float posY;
        public float width;
        public Sprite sourceImage;
    }

    public Image teamLogo;

    public List<TeamSelectorConfirmacionLogoPosition> teamLogos;
    private float posicionX, posicionY, anchura;

    void Awake()
    {
        PonerEquipos();
    }

    public void Setup(int teamId, Color? color = null)
    {
        PonerEquipos();

        if (teamId == 0)
        {
            teamId = (int)Services.instance.currentFranchise;
        }

        // The passed color is replaced with white, so any logo that reaches the tint step ends up
        // white.
        color = Color.white;

        TeamSelectorConfirmacionLogoPosition teamLogoPosition = new TeamSelectorConfirmacionLogoPosition();

        foreach (TeamSelectorConfirmacionLogoPosition logo in teamLogos)
        {
            if ((int)logo.franquicia == teamId)
            {
                teamLogoPosition = logo;
            }
        }

        TeamSelectorConfirmacionLogoPosition teamLogo = teamLogoPosition;
        this.teamLogo.sprite = teamLogo.sourceImage;
        if(this.teamLogo.sprite == null)
        {
            teamLogo = teamLogos.Find(logo => logo.franquicia == Services.instance.currentFranchise);
            this.teamLogo.sprite = teamLogo.sourceImage;
        }
        this.teamLogo.rectTransform.anchoredPosition = new Vector2(teamLogo.posX,teamLogo.posY);

        // With zero width the method returns before both the resize and the tint.
        if(teamLogo.width == 0)
        {
            return;
        }
        this.teamLogo.rectTransform.sizeDelta = new Vector2(teamLogo.width, teamLogo.width);

        if(color != null)
        {
            this.teamLogo.color = color.Value;
        }
    }

    private void PonerEquipos()
    {
        
		// Needs at least two entries or this throws. After a rebuild, index 1 holds the same
		// shared values, so repeated calls keep them.
		posicionX = teamLogos[1].posX;
		posicionY = teamLogos[1].posY;
		anchura = teamLogos[1].width;
        
        teamLogos.Clear();
        foreach (Franchises team in Enum.GetValues(typeof(Franchises)))
        {
            TeamSelectorConfirmacionLogoPosition teamLogoPosition = new TeamSelectorConfirmacionLogoPosition();

            teamLogoPosition.franquicia = team;
			teamLogoPosition.posX = posicionX;
			teamLogoPosition.posY = posicionY;
			teamLogoPosition.width = anchura;

            string path =  "Escudos/Escudo_" + Services.instance.GetSiglasFranquicia(team);
            teamLogoPosition.sourceImage = (Sprite)Resources.Load(path, typeof(Sprite));

            teamLogos.Add(teamLogoPosition);
        }
    }
}
