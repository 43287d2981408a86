using UnityEngine;

/// <summary>
/// Division rules. Divisions run from 20 (the lowest) up to 1, and the legend division above them
/// is 0, where the legend rank takes the place of stars. DivisionData gives the stars each division
/// needs: its ranges (20-15, 14-9, 8-5, 4-1) share a badge colour.
/// </summary>
public class DivisionManager : MonoBehaviour {
    public static DivisionManager instance;

    public const int LEGEND_DIVISION = 0;
    const int LOWEST_DIVISION = 20;

    static readonly Color legendColor = new Color32(0xE0, 0x3C, 0xA0, 0xFF);
    static readonly Color[] rangeColors = {
        new Color32(0x4F, 0xC3, 0xF7, 0xFF), // 1-4
        new Color32(0xFF, 0xC1, 0x07, 0xFF), // 5-8
        new Color32(0xB0, 0xBE, 0xC5, 0xFF), // 9-14
        new Color32(0xCD, 0x7F, 0x32, 0xFF)  // 15-20
    };

    void Awake() {
        instance = this;
        DontDestroyOnLoad(gameObject);
    }

    public bool IsMaxDivision(int division) {
        return division <= LEGEND_DIVISION;
    }

    /// <summary>
    /// True in the best range below the legend division (1 to 4), the one that needs the most stars.
    /// </summary>
    public bool IsMaxRange(int division) {
        return !IsMaxDivision(division) && DivisionData.GetNumStarsInLeague(division) == DivisionData.GetNumStarsInLeague(1);
    }

    /// <summary>
    /// Reaching the first division of a range, or the legend division, shows the division popup on Home.
    /// </summary>
    public bool IsDivisionConPopup(int division) {
        return IsMaxDivision(division) || (division < LOWEST_DIVISION && DivisionData.GetNumStarsInLeague(division) != DivisionData.GetNumStarsInLeague(division + 1));
    }

    public Color GetColor(int division) {
        if (IsMaxDivision(division)) {
            return legendColor;
        }
        // Stars needed run from 5 (best range) down to 2.
        return rangeColors[Mathf.Clamp(5 - DivisionData.GetNumStarsInLeague(division), 0, rangeColors.Length - 1)];
    }
}
