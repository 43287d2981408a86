/*
 * Shows the card back for a franchise in a UI Image, positioned and sized from the inspector's
 * per-franchise list. Awake only calls Setup(0), so the list is used exactly as configured,
 * sprites included.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using System;

public class ReverseCardAdapter : MonoBehaviour
{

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
        Setup(0);
    }

    /// <summary>
    /// 0 selects the current franchise, and the last matching entry wins. An entry without a sprite
    /// falls back to the current franchise's entry, or to a default one with a null sprite at (0,
    /// 0) when there is none.
    /// </summary>
    public void Setup(int teamId, Color? color = null)
    {

        if (teamId == 0)
        {
            teamId = (int)Services.instance.currentFranchise;
        }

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
        if (this.teamLogo.sprite == null)
        {
            teamLogo = teamLogos.Find(logo => logo.franquicia == Services.instance.currentFranchise);
            this.teamLogo.sprite = teamLogo.sourceImage;
        }
        this.teamLogo.rectTransform.anchoredPosition = new Vector2(teamLogo.posX, teamLogo.posY);

        // A width of 0 leaves the size unchanged; otherwise the image becomes a width by width
        // square.
        if (teamLogo.width != 0)
        {
            this.teamLogo.rectTransform.sizeDelta = new Vector2(teamLogo.width, teamLogo.width);
        }

        if (color != null)
        {
            this.teamLogo.color = color.Value;
        }
        // Applied after the optional tint, so this franchise always shows white.
        if (teamId == (int)Franchises.Malaga)
        {
            this.teamLogo.color = Color.white;
        }
    }


    /// <summary>
    /// Builds one entry per franchise with zero position and width. It loads the card back from
    /// Resources and uses a fixed fallback sprite when that load finds nothing.
    /// </summary>
    private void PonerEquipos()
    {
        teamLogos.Clear();
        foreach (Franchises team in Enum.GetValues(typeof(Franchises)))
        {
            TeamSelectorConfirmacionLogoPosition teamLogoPosition = new TeamSelectorConfirmacionLogoPosition();

            teamLogoPosition.franquicia = team;

            string path =  "Reverso/Card_" + Services.instance.GetSiglasFranquicia(team);
            teamLogoPosition.sourceImage = (Sprite)Resources.Load(path, typeof(Sprite));
            if (teamLogoPosition.sourceImage == null)
            {
                teamLogoPosition.sourceImage = (Sprite)Resources.Load("Reverso/Card_BVB", typeof(Sprite));
            }

            teamLogos.Add(teamLogoPosition);
        }
    }
}
