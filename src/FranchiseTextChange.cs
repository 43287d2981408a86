/*
 * Sets a UI Text to the game name configured for the current franchise when the object starts.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FranchiseTextChange : MonoBehaviour {

    [System.Serializable]
    public class FranchiseNameText {
        public Franchises franchise;
        public string gameName = string.Empty;
    }

    public Text changeText;

    public List<FranchiseNameText> teamsConfig;
    
	void Start () {
        
        // The last matching entry wins, and with no match the default empty gameName is shown.
        FranchiseNameText nameText = new FranchiseNameText();

        foreach (FranchiseNameText config in teamsConfig)
        {
            if (config.franchise == Services.instance.currentFranchise)
            {
                nameText = config;
            }
        }

        changeText.text = nameText.gameName;
    }
}
