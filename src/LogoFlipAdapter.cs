/*
 * Shows a franchise logo in a UI Image, taking the sprite from Resources and the position and size
 * from a per-franchise list set in the inspector. PonerEquipos rebuilds that list with one entry
 * per Franchises value. It runs on Awake and again at the start of every Setup, so sprites are
 * loaded before one is picked.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using System;

public class LogoFlipAdapter : MonoBehaviour {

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
        Setup(0);
    }

    /// <summary>
    /// A teamId of 0 means the current franchise. If several entries match, the last one wins. If
    /// the match has no sprite, the current franchise's entry is used; with no entry at all,
    /// List.Find returns a default one with a null sprite at (0, 0).
    /// </summary>
    public void Setup(int teamId, Color? color = null)
    {
        PonerEquipos();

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

        // A width of 0 keeps the current size; otherwise the logo becomes square, so width 120
        // gives a 120 by 120 sizeDelta.
        if (teamLogo.width != 0)
        {
            this.teamLogo.rectTransform.sizeDelta = new Vector2(teamLogo.width, teamLogo.width);
        }

        if (color != null)
        {
            this.teamLogo.color = color.Value;
        }
        // This runs after the optional tint, so this franchise is always white whatever color was
        // passed.
        if (teamId == (int)Franchises.Malaga)
        {
            this.teamLogo.color = Color.white;
        }
    }

    private void PonerEquipos()
    {
        // The copy is taken before Clear so the inspector values survive the rebuild. A franchise
        // missing from it gets zero position and width, and for duplicates the first entry wins.
        List<TeamSelectorConfirmacionLogoPosition> configured = new List<TeamSelectorConfirmacionLogoPosition>(teamLogos);
        teamLogos.Clear();
        foreach (Franchises team in Enum.GetValues(typeof(Franchises)))
        {
            // Keeps the position and width set for the franchise in the inspector.
            TeamSelectorConfirmacionLogoPosition teamLogoPosition = configured.Find(logo => logo.franquicia == team);

            teamLogoPosition.franquicia = team;

            string path = "LogoFlip/logo_" + Services.instance.GetSiglasFranquicia(team);
            teamLogoPosition.sourceImage = (Sprite)Resources.Load(path, typeof(Sprite));

            teamLogos.Add(teamLogoPosition);
        }
    }
}
