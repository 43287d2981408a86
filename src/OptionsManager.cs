/*
 * Runs the in-match options panel and the music and effects toggles. Start hides the panel and
 * reads the saved sound settings from SoundManager, showing the off sprite and disabling the
 * background sound for any setting that is off. Each Switch method flips its flag, swaps the
 * button sprite and writes the new value back to SoundManager. BotonBack opens or closes the
 * panel, and QuitGame leaves the match through GameManager before hiding it.
 */
using UnityEngine;

public class OptionsManager : MonoBehaviour {
    /// <summary>
    /// Assigned in Awake so other scripts can reach the options through it.
    /// </summary>
    public static OptionsManager instance;

    public GameObject musicBtn;
    public GameObject effectsBtn;
    public GameObject optionsPanel;
    public GameObject backgroundSound;
    public GameObject radar;
    public Sprite btnON;
    public Sprite btnOFF;

    public bool musicON = true;
    public bool effectsON = true;

    public SoundGameManager SM;

	void Awake () {
        instance = this;
    }

	// Use this for initialization
	void Start () {
        ContinueGame();

        // Both flags start on and are turned off only by what SoundManager reports, so they match
        // the saved state before any toggle.
        musicON = true;
        effectsON = true;

        if (!SoundManager.IsMusicActive()) {
            musicON = false;
            musicBtn.GetComponent<UnityEngine.UI.Image>().sprite = btnOFF;
            backgroundSound.SetActive(false);
            // The radar object is turned off with the music only here; SwitchMusic turns it back
            // on with the music.
            radar.SetActive(false);
        }
        if (!SoundManager.IsEffectsActive()) {
            effectsON = false;
            effectsBtn.GetComponent<UnityEngine.UI.Image>().sprite = btnOFF;
        }
    }

    public void SwitchMusic()
    {
        if (musicON)
        {
            musicBtn.GetComponent<UnityEngine.UI.Image>().sprite = btnOFF;
            musicON = false;
            backgroundSound.SetActive(false);     
        }
        else
        {
            musicBtn.GetComponent<UnityEngine.UI.Image>().sprite = btnON;
            musicON = true;
            backgroundSound.SetActive(true);     
            radar.SetActive(true);
        }
        //SOUND
        SoundManager.SetMusicActive(musicON);

        // PlayMusic(0) is called after either branch, whether music was just turned on or off.
        SM.PlayMusic(0);
    }

    public void SwitchEffects()
    {
        if (effectsON)
        {
            effectsBtn.GetComponent<UnityEngine.UI.Image>().sprite = btnOFF;
            effectsON = false;            
        }
        else
        {
            effectsBtn.GetComponent<UnityEngine.UI.Image>().sprite = btnON;
            effectsON = true;
        }
        //SOUND
        SoundManager.SetEffectActive(effectsON);
    }

    public void QuitGame()
    {
        GameManager manager = GameManager.instance;
        manager.QuitMatch();
        optionsPanel.SetActive(false);
    }

    public void ContinueGame()
    {
        optionsPanel.SetActive(false);
    }

    public void OpenOptionsPanel()
    {
        optionsPanel.SetActive(true);
    }

    public void BotonBack()
    {
        if (optionsPanel.gameObject.activeInHierarchy)
        {
            ContinueGame();
        }
        else
        {
            OpenOptionsPanel();
        }
    }

}
