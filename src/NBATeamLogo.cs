/*
 * Sets the required Image's sprite from a list indexed by team ID, and sets its tint.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public class NBATeamLogo : MonoBehaviour {

    public List<Sprite> logos;

    Image img;

    void Awake() {
        img = GetComponent<Image>();
    }

    public void SetLogo(int teamID) {
        // IDs are 1-based, so teamID 1 shows logos[0]. IDs outside 1..logos.Count, or a missing
        // Image, leave it unchanged.
        if (img == null || teamID < 1 || teamID > logos.Count) { return; }
        img.sprite = logos[teamID - 1];
    }

    public void SetColor(Color c) {
        img.color = c;
    }
}
