/*
 * Keeps a growing chance of offering a double-coins video after a match, stored in PlayerPrefs
 * under x2CoinsPro. End screens raise it with AñadirProbabilidad2x and roll it with
 * RandomDoubleCoin, and watching the video through Btn_2x resets it to 0.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class DoubleCoin : MonoBehaviour
{
    public static DoubleCoin instance;
    public GameObject btnDoubleCoin;
    OptionsManager OM;

    void Awake()
    {
        // The last instance to wake becomes the static reference the end screens use.
        instance = this;
    }

    // Use this for initialization
    void Start()
    {
        OM = OptionsManager.instance;
    }

    /// <summary>
    /// Never shows the button for VelvaZa.
    /// </summary>
    public void ComprovarDoubleCoin()
    {
        if (Services.instance.currentFranchise == Franchises.VelvaZa) return;
        btnDoubleCoin.SetActive(RandomDoubleCoin());
    }

    public void AñadirProbabilidad2x(int prov)
    {
        int pro = PlayerPrefs.GetInt("x2CoinsPro");
        pro += prov;
        PlayerPrefs.SetInt("x2CoinsPro", pro);
    }

    public void Btn_2x()
    {
		bool turnMusicBack = false;
		// Music is switched off only around the ShowVideo call and is switched back as soon as
		// that call returns.
		if (OM.musicON) {
			OM.SwitchMusic ();
			turnMusicBack = true;
		}
        PlayerPrefs.SetInt("x2CoinsPro", 0);
        FyberPRINOTRA.instance.ShowVideo(FyberPRINOTRA.DoubleCoinsCallback);
		if (turnMusicBack) {
			OM.SwitchMusic ();
		}
    }

    public bool RandomDoubleCoin()
    {
        if (Services.instance.currentFranchise == Franchises.VelvaZa) return false;
        bool res;
        // Integer Random.Range excludes 100, giving 1–99, so a stored value of 0 never succeeds
        // and 99 or more always does.
        int ranNum = Random.Range(1, 100);

        if (ranNum <= PlayerPrefs.GetInt("x2CoinsPro"))
        {
            res = true;

            if (User.league > 0)
            {
                AnalyticsPRINOTRA.Show_double_finish_game(User.league);
            }
            else
            {
                AnalyticsPRINOTRA.Show_double_finish_game(User.legendRank);
            }
        }
        else
        {
            res = false;
        }

        return res;
    }
}
