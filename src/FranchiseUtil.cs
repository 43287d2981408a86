/*
 * Serves per-team colours and names from a static table keyed by franchise ID. The table is built
 * lazily on the first GetTeamConfiguration call, and every colour getter goes through that call
 * before parsing one hex field with GetColor. Unknown IDs get an empty struct, so their strings
 * are null. UseAwaySecondaryColor checks a fixed list of clashing pairs to decide whether the away
 * side wears its secondary match colour. The playoff court helpers build fresh structs and leave
 * the table untouched.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Runtime.CompilerServices;
using System.Collections.Generic;

public static class FranchiseUtil
{

    /// <summary>
    /// Colours are stored as HTML hex strings and parsed only when requested. A field that is never
    /// assigned stays null.
    /// </summary>
    public struct TeamConfiguration { 
        public string mainColor;
        public string mainMatchColor;
        public string secundaryColor;
        public string secundaryMatchColor;
        public string mainConstractColor;
        public string secundaryConstractColor;
        public string acronymTeam;
        public string firstNameTeam;
        public string lastNameTeam;
        public string courtColor;
        public string paintAreaColor;
        public string overPaintAreaColor;
        public string paintLinesColor;
        public string courtMiddleLineColor;
        public string fieldSelectedColor;
    }

    /// <summary>
    /// Stays null until the first lookup fills it; after that it is never rebuilt.
    /// </summary>
    private static Dictionary < int , TeamConfiguration> teamConfigurationCollection = null;

    /// <summary>
    /// Example: an ID with no entry returns a default struct, so the colour getters parse null and
    /// the name getters return null.
    /// </summary>
    public static TeamConfiguration GetTeamConfiguration(int teamID) {
        SetupTeamConfiguration();
        // SetupTeamConfiguration must run first, because before it the dictionary is null.
        if (!teamConfigurationCollection.ContainsKey(teamID)) {
            return new TeamConfiguration();
        }
        return teamConfigurationCollection[teamID];
    }

    private static void SetupTeamConfiguration() {
        // The early return makes setup run once, with later calls reusing the filled table.
        if (teamConfigurationCollection != null)
        {
            return;
        }
        teamConfigurationCollection = new Dictionary<int, TeamConfiguration>();

        TeamConfiguration config;
        config = new TeamConfiguration();
        // Both six-digit and eight-digit hex forms are accepted by ColorUtility. Six digits give
        // alpha 1.
        config.mainColor = "#fce72e";
        config.mainMatchColor = "#ffe600";
        config.secundaryColor = "#272525";
        config.secundaryMatchColor = "#231f20";
        config.mainConstractColor = "#231f20";
        config.secundaryConstractColor = "#ffe600";
        config.acronymTeam = "BVB";
        config.firstNameTeam = "BORUSSIA";
        config.lastNameTeam = "DORTMUND";
        config.courtColor = "#00B165";
        config.paintAreaColor = "#00B176";
        config.overPaintAreaColor = null;
        config.paintLinesColor = "#ffffff";
        config.courtMiddleLineColor = "#ffffff";
        config.fieldSelectedColor = "#ff00ff";
        // Entries are keyed by the enum value cast to int, and Dictionary.Add throws on a repeated
        // key, so each franchise may be added only once.
        teamConfigurationCollection.Add((int)Franchises.Borussia,config);

        // TeamConfiguration is a struct, so Add stored a copy, and refilling config cannot change
        // entries already added.
        config = new TeamConfiguration();
        // The last byte pair is alpha: here FF gives alpha 1.0.
        config.mainColor = "#0281C8FF";
        config.mainMatchColor = "#252525";
        config.secundaryColor = "#1D446B";
        config.secundaryMatchColor = "#5d5d5d";
        config.mainConstractColor = "#ffffff";
        config.secundaryConstractColor = "#ffffff";
        config.acronymTeam = "BKN";
        config.firstNameTeam = "F.C.";
        config.lastNameTeam = "OPORTO";
        config.courtColor = "#00B165";
        config.paintAreaColor = "#00B176";
        config.overPaintAreaColor = null;
        config.paintLinesColor = "#ffffff";
        config.courtMiddleLineColor = "#ffffff";
        config.fieldSelectedColor = "#ff00ff";
        teamConfigurationCollection.Add((int)Franchises.Oporto,config);

        config = new TeamConfiguration();
        config.mainColor = "#D62833";
        config.mainMatchColor = "#D62833";
        config.secundaryColor = "#002544";
        config.secundaryMatchColor = "#002544";
        config.mainConstractColor = "#002544";
        config.secundaryConstractColor = "#D62833";
        config.acronymTeam = "PSG";
        config.firstNameTeam = "PARIS";
        config.lastNameTeam = "SAINT-GERMAIN";
        config.courtColor = "#00B165";
        config.paintAreaColor = "#00B176";
        config.overPaintAreaColor = null;
        config.paintLinesColor = "#ffffff";
        config.courtMiddleLineColor = "#ffffff";
        config.fieldSelectedColor = "#ff00ff";
        teamConfigurationCollection.Add((int)Franchises.Psg,config);

        config = new TeamConfiguration();
        config.mainColor = "#2D4F97FF";
        config.mainMatchColor = "#234585FF";
        config.secundaryColor = "#FFFFFFFF";
        config.secundaryMatchColor = "#231f20";
        config.mainConstractColor = "#FFFFFF";
        config.secundaryConstractColor = "#FFFFFF";
        config.acronymTeam = "S04";
        config.firstNameTeam = "Schalke";
        config.lastNameTeam = "04";
        config.courtColor = "#00B165";
        config.paintAreaColor = "#00B176";
        config.overPaintAreaColor = null;
        config.paintLinesColor = "#ffffff";
        config.courtMiddleLineColor = "#ffffff";
        config.fieldSelectedColor = "#ff00ff";
        teamConfigurationCollection.Add((int)Franchises.Schalke04,config);

        config = new TeamConfiguration();
        config.mainColor = "#BE251DFF";
        config.mainMatchColor = "#BE251DFF";
        config.secundaryColor = "#142D6EFF";
        config.secundaryMatchColor = "#142D6EFF";
        config.mainConstractColor = "#18388AFF";
        config.secundaryConstractColor = "#FFFFFFFF";
        config.acronymTeam = "ATM";
        config.firstNameTeam = "Atlético";
        config.lastNameTeam = "de Madrid";
        config.courtColor = "#00B165";
        config.paintAreaColor = "#00B176";
        config.overPaintAreaColor = null;
        config.paintLinesColor = "#FFFFFFFF";
        config.courtMiddleLineColor = "#FFFFFFFF";
        config.fieldSelectedColor = "#FFFFFFFF";
        teamConfigurationCollection.Add((int)Franchises.AtleticoDeMadrid,config);

        config = new TeamConfiguration();
        config.mainColor = "#1E2E61FF";
        config.mainMatchColor = "#263A79FF";
        config.secundaryColor = "#C6931CFF";
        config.secundaryMatchColor = "#C6931CFF";
        config.mainConstractColor = "#FFFFFF";
        config.secundaryConstractColor = "#C6931CFF";
        config.acronymTeam = "CHE";
        config.firstNameTeam = "Chelsea";
        // With an empty last name, getTeamFullName returns the first name followed by one space.
        config.lastNameTeam = "";
        config.courtColor = "#00B165";
        config.paintAreaColor = "#00B176";
        config.overPaintAreaColor = null;
        config.paintLinesColor = "#ffffff";
        config.courtMiddleLineColor = "#ffffff";
        config.fieldSelectedColor = "#ff00ff";
        teamConfigurationCollection.Add((int)Franchises.Chelsea,config);

        config = new TeamConfiguration();
        config.mainColor = "#56B0E0FF";
        config.mainMatchColor = "#56B0E0FF";
        config.secundaryColor = "#0A4A98FF";
        config.secundaryMatchColor = "#0A4A98FF";
        config.mainConstractColor = "#ffffff";
        config.secundaryConstractColor = "#ffffff";
        config.acronymTeam = "SSCN";
        config.firstNameTeam = "SSC";
        config.lastNameTeam = "Napoli";
        config.courtColor = "#00B165";
        config.paintAreaColor = "#00B176";
        config.overPaintAreaColor = null;
        config.paintLinesColor = "#ffffff";
        config.courtMiddleLineColor = "#ffffff";
        config.fieldSelectedColor = "#ff00ff";
        teamConfigurationCollection.Add((int)Franchises.Napoles,config);

        config = new TeamConfiguration();
        config.mainColor = "#9F051D32";
        config.mainMatchColor = "#9F051D32";
        config.secundaryColor = "#00763DFF";
        config.secundaryMatchColor = "#00B165";
        config.mainConstractColor = "#ffffff";
        config.secundaryConstractColor = "#ffffff";
        config.acronymTeam = "SLB";
        config.firstNameTeam = "SL";
        config.lastNameTeam = "BENFICA";
        config.courtColor = "#00B165";
        config.paintAreaColor = "#00B176";
        config.overPaintAreaColor = null;
        config.paintLinesColor = "#ffffff";
        config.courtMiddleLineColor = "#ffffff";
        config.fieldSelectedColor = "#ff00ff";
        teamConfigurationCollection.Add((int)Franchises.Benfica,config);

        config = new TeamConfiguration();
        config.mainColor = "#C10C47FF";
        config.mainMatchColor = "#004A9DFF";
        config.secundaryColor = "#C10C47FF";
        config.secundaryMatchColor = "#C10C47FF";
        config.mainConstractColor = "#FFFFFFFF";
        config.secundaryConstractColor = "#FFFFFFFF";
        config.acronymTeam = "FCB";
        config.firstNameTeam = "FC";
        config.lastNameTeam = "Barcelona";
        config.courtColor = "#00B165";
        config.paintAreaColor = "#00B176";
        config.overPaintAreaColor = null;
        config.paintLinesColor = "#FFFFFFFF";
        config.courtMiddleLineColor = "#FFFFFFFF";
        config.fieldSelectedColor = "#FFFFFFFF";
        teamConfigurationCollection.Add((int)Franchises.Barcelona,config);




    }








    /// <summary>
    /// Only the court fields are set, and every other field is null. A new struct is returned on
    /// each call.
    /// </summary>
    public static TeamConfiguration GetPlayoffCourtColors()
    {
        TeamConfiguration config;
        config = new TeamConfiguration();
        config.courtColor = "#00B165";
        config.paintAreaColor = "#00B176";
        config.overPaintAreaColor = null;
        config.paintLinesColor = "#ffffff";
        config.courtMiddleLineColor = "#ffffff";
        return config;
    }

    /// <summary>
    /// Built the same way as GetPlayoffCourtColors, with the same court values and nulls elsewhere.
    /// </summary>
    public static TeamConfiguration GetFinalPlayoffCourtColors()
    {
        TeamConfiguration config;
        config = new TeamConfiguration();
        config.courtColor = "#00B165";
        config.paintAreaColor = "#00B176";
        config.overPaintAreaColor = null;
        config.paintLinesColor = "#ffffff";
        config.courtMiddleLineColor = "#ffffff";
        return config;
    }


    /// <summary>
    /// inMatch picks mainMatchColor, while the default general path picks mainColor.
    /// </summary>
    public static Color GetColorPrincipalTeam(int idEquipo, bool inMatch = false)
    {
        if (inMatch)
        {
            return GetColorPrincipalTeamMatch(idEquipo);
        }
        else
        {
            return GetColorPrincipalTeamGeneral(idEquipo);
        }
    }

    public static Color GetColor(string hexadecimalColor) {
        Color newColor;
        // The bool result is ignored, so a null or malformed string returns whatever colour the
        // call leaves in its out parameter.
        ColorUtility.TryParseHtmlString(hexadecimalColor, out newColor);
        return newColor;
    }








    private static Color GetColorPrincipalTeamGeneral(int idEquipo)
    {
        TeamConfiguration config = FranchiseUtil.GetTeamConfiguration(idEquipo);
        return GetColor(config.mainColor);
    }






    private static Color GetColorPrincipalTeamMatch(int idEquipo)//no quitar
    {
        TeamConfiguration config = FranchiseUtil.GetTeamConfiguration(idEquipo);
        return GetColor(config.mainMatchColor);
    }

    /// <summary>
    /// Mirrors GetColorPrincipalTeam: inMatch reads secundaryMatchColor, and otherwise
    /// secundaryColor is read.
    /// </summary>
    public static Color GetColorSecundarioTeam(int id, bool inMatch = false)
    {
        if (inMatch)
        {
            return GetColorSecundarioTeamInMatch(id);
        }
        else {
            return GetColorSecundarioTeamGeneral(id);
        }
    }

    private static Color GetColorSecundarioTeamGeneral(int id)
    {
        TeamConfiguration config = FranchiseUtil.GetTeamConfiguration(id);
        return GetColor(config.secundaryColor);
    }

    private static Color GetColorSecundarioTeamInMatch(int idEquipo)
    {
        TeamConfiguration config = FranchiseUtil.GetTeamConfiguration(idEquipo);
        return GetColor(config.secundaryMatchColor);
    }

    /// <summary>
    /// Parses the team's mainConstractColor field.
    /// </summary>
    public static Color getColorContrastePrincipalTeam(int id)
    {
        TeamConfiguration config = FranchiseUtil.GetTeamConfiguration(id);
        return GetColor(config.mainConstractColor);
    }

    /// <summary>
    /// Parses the team's secundaryConstractColor field.
    /// </summary>
    public static Color getColorContrasteSecundarioTeam(int id)
    {
        TeamConfiguration config = FranchiseUtil.GetTeamConfiguration(id);
        return GetColor(config.secundaryConstractColor);
    }




    /// <summary>
    /// Pairs whose away side switches to its secondary match colour. Order within a pair does not
    /// matter, because the lookup checks both directions.
    /// </summary>
    private static KeyValuePair<int, int>[] teamMatching = new KeyValuePair<int, int>[]{
        new KeyValuePair<int, int>( 65, 1004 ), //fcp, psg
        new KeyValuePair<int, int>( 65,    6 ), //fcp, atm
        new KeyValuePair<int, int>(1004,   6 ), //psg, atm
        new KeyValuePair<int, int>( 25,1020 ),
        new KeyValuePair<int, int>( 25,  65 ),
        new KeyValuePair<int, int>( 65,  31 ), //fcp, schalke
        new KeyValuePair<int, int>( 2 ,  27 ), //barça, chelsea
        new KeyValuePair<int, int>( 2 ,  65 ), //barça, fcp
        new KeyValuePair<int, int>( 2 ,  31 ), //barça, schalke
        new KeyValuePair<int, int>( 2 ,  49 ), //barça, benfica
        new KeyValuePair<int, int>( 49,   6 ), //benfica, atm
        new KeyValuePair<int, int>( 31,   2 ), //schalke, barça
        new KeyValuePair<int, int>(  6,  49 ), //atm, benfica
        new KeyValuePair<int, int>(  6,1004 ), //atm, psg
    };

    /// <summary>
    /// Example: home 27 and away 2 match the stored pair (2, 27) through the reversed check, so
    /// this returns true.
    /// </summary>
    public static bool UseAwaySecondaryColor(int homeTeamID, int awayTeamID)
    {
        // Two identical IDs always count as a clash, before the table is consulted.
        if (homeTeamID == awayTeamID)
        {
            //if it is a local match fot sure use the secondary color
            return true;
        }
        return System.Array.Exists(teamMatching, x =>
            x.Key == homeTeamID && x.Value == awayTeamID ||
            x.Key == awayTeamID && x.Value == homeTeamID);
    }

    /// <summary>
    /// The result always uses match colours, and only the away team's colour is returned.
    /// </summary>
    public static Color GetColorVisitanteEnfrentamiento(int homeTeamID, int awayTeamID)
    {
        if (UseAwaySecondaryColor(homeTeamID, awayTeamID))
        {
            return FranchiseUtil.GetColorSecundarioTeam(awayTeamID, inMatch: true);
        }
        return FranchiseUtil.GetColorPrincipalTeam(awayTeamID, inMatch: true);
    }

	public static string getTeamAcronymById(int idEquipo){
		TeamConfiguration config = FranchiseUtil.GetTeamConfiguration(idEquipo);
		return config.acronymTeam;
	}

	public static string getTeamFirstName(int idEquipo)//no quitar
	{
		TeamConfiguration config = FranchiseUtil.GetTeamConfiguration(idEquipo);
		return config.firstNameTeam;
	}

	public static string getTeamLastName(int idEquipo)
	{
		TeamConfiguration config = FranchiseUtil.GetTeamConfiguration(idEquipo);
		return config.lastNameTeam;
	}

	/// <summary>
	/// For an unknown ID, both parts are null, and concatenation turns them into empty text, giving
	/// a single space.
	/// </summary>
	public static string getTeamFullName(int idEquipo){
		return getTeamFirstName (idEquipo) + " " + getTeamLastName (idEquipo);
	}

    /// <summary>
    /// Random.Range with ints excludes the upper bound, so every enum value can be picked. The
    /// enum's integer value is returned, not its index.
    /// </summary>
    public static int GetRandomTeamID() {
        System.Array values = System.Enum.GetValues(typeof(Franchises));
        return (int)values.GetValue(UnityEngine.Random.Range(0, values.Length));
    }

    /// <summary>
    /// Parses mainMatchColor for the given team.
    /// </summary>
    public static Color GetColorFieldSelected(int idTeam) {
        TeamConfiguration config = FranchiseUtil.GetTeamConfiguration(idTeam);
        return GetColor(config.mainMatchColor);
    }

    /// <summary>
    /// Parses the team's paintLinesColor field.
    /// </summary>
    public static Color GetAlternativeColor(int idTeam) {
        TeamConfiguration config = FranchiseUtil.GetTeamConfiguration(idTeam);
        return GetColor(config.paintLinesColor);
    }
}
