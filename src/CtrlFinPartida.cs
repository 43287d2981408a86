/*
 * Static helpers that open the end-of-match screen for each mode: normal, friend, tournament and
 * legend. Each loads its prefab from Resources, parents the new instance under the given overlay
 * transform and passes the result, flip count and mode-specific data to that screen's SetData.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class CtrlFinPartida : MonoBehaviour {

    public static void LoadNormal(int result,int flips, bool disconnection, Transform canvasOverlay)
    {

            GameObject canvas = (GameObject)GameObject.Instantiate(Resources.Load("UI/Prefabs/FinalGame/FinalScreenNormal"));
            // worldPositionStays false keeps the prefab's local layout under the overlay instead
            // of preserving its world position.
            canvas.transform.SetParent(canvasOverlay, false);
            // SetData runs right after instantiation, after the screen's Awake but before its
            // Start.
            canvas.GetComponent<FinalScreenNormal>().SetData(result,flips,disconnection);
    }

    public static void LoadFriend(int result,int flips,int userDiv, int friendDiv, bool disconnection, Transform canvasOverlay)
    {
            GameObject canvas = (GameObject)GameObject.Instantiate(Resources.Load("UI/Prefabs/FinalGame/FinalScreenFriends"));
            canvas.transform.SetParent(canvasOverlay, false);
            canvas.GetComponent<FinalScreenFriends>().SetData(result,flips,userDiv,friendDiv,disconnection);
    }

    public static void LoadTournament(int result, int flips, TournamentRound round, bool disconnection, Transform canvasOverlay)
    {
            GameObject canvas = (GameObject)GameObject.Instantiate(Resources.Load("UI/Prefabs/FinalGame/FinalScreenTournament"));
            canvas.transform.SetParent(canvasOverlay, false);
            canvas.GetComponent<FinalScreenTournament>().SetData(result,flips,round,disconnection);
    }

    public static void LoadLegend(int result,int flips,int rankVar, bool disconnection, Transform canvasOverlay)
    {
            GameObject canvas = (GameObject)GameObject.Instantiate(Resources.Load("UI/Prefabs/FinalGame/FinalScreenLegend"));
            canvas.transform.SetParent(canvasOverlay, false);
            canvas.GetComponent<FinalScreenLegend>().SetData(result,flips,rankVar,disconnection);
    }
}
