/*
 * On start, rolls 0–99 and shows a localized tip when the roll is below Config.percTipsApear; the
 * tip is picked from keys consejo_1 to consejo_30, and otherwise the tip object is hidden.
 */
using UnityEngine;
using UnityEngine.UI;

public class ConsejoScript : MonoBehaviour {

    public Text consejoText;
    public GameObject consejoObj;

    void Start()
    {
		string consejo;
        int randnum = Random.Range(0, 100);

        if (randnum < Config.percTipsApear)
        {
            consejoObj.SetActive(true);
            int randvar = Random.Range(1, 31);
			consejo = I18NDictionary.Get("consejo_"+randvar);
            // Tip 17 gets the legend card's name in place of "Malone".
            if (randvar == 17)
            {
                consejo = consejo.Replace("Malone", CardRepository.GetCardData(Services.instance.GetLegendID()).Name);
            }
            if (consejo != null)
            {
                consejoText.text = consejo;
            }

        }
        else
        {
            consejoObj.gameObject.SetActive(false);
        }

    }
	
}
