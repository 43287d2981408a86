/*
 * Header variant for legend players: in Start it shows the legend rank without any suffix and the
 * coin count as "x" plus the number, and UpdateCoins refreshes only the coins.
 */
using UnityEngine;
using UnityEngine.UI;

public class UserHeaderInfoLegend : MonoBehaviour 
{
	public Text coins;
	public Text rangoLegend;

    // Use this for initialization
    void Start () 
    {   
        SetHeaderInfo();
    }

    public void SetHeaderInfo()
    {
		rangoLegend.text = User.legendRank.ToString();
        coins.text = "x" + User.coins;
    }

	public void UpdateCoins()
	{
		coins.text = "x" + User.coins;
	}
}
