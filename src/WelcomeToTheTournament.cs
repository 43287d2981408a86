/*
 * Shows the tournament welcome animation. Init instantiates one card per position, up to the
 * number of lineup cards, in the controller's sort order, then enables the Animator and plays the
 * welcome sound. CreateLineUp forwards a slot index to TournamentController.FillSpecificLineUp,
 * and DestroyWelcome removes this object.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class WelcomeToTheTournament : MonoBehaviour {
    public GameObject[] positions;
    public GameObject cardInstantiate;
    public TournamentController TGM;
    public AudioSource soundWelcome;
    
	public void Init(List<KeyValuePair<int, CardData>> cards) {
        List<KeyValuePair<int, CardData>> allCards = new List<KeyValuePair<int, CardData>>(cards);
        allCards = allCards.OrderByDescending(x => x.Value.Rarity).ThenByDescending(x => x.Value.Power).ThenBy(x => x.Value.Name).ToList();
        // Positions beyond the card count stay empty, and cards beyond the number of positions are
        // not shown.
        for (int i = 0; i < positions.Length; i++) {
            if (i < allCards.Count) {
                GameObject card = Instantiate(cardInstantiate);
                card.GetComponent<CardUI>().Init(allCards.ElementAt(i).Value, true, true);
                card.transform.SetParent(positions[i].transform, false);
                card.transform.localPosition = Vector3.zero;
            }
        }
        GetComponent<Animator>().enabled = true;
        // The welcome sound plays, and music is lowered for the clip's length, only when sound
        // effects are enabled.
        if(SoundManager.IsEffectsActive()) {
            soundWelcome.Play();
            SoundMenu.instance.ReduceMusicVolume(soundWelcome.clip.length);
        }
	}

	public void CreateLineUp(int i)
	{
		TGM.FillSpecificLineUp(i);
	}

	public void DestroyWelcome()
	{
		Destroy(this.gameObject);
	}

}
