/*
 * Keeps the menu music object alive across scene loads and switches its AudioSource per scene:
 * disabled and rewound in Game, Loading and Tutorial, re-enabled elsewhere only when music is
 * active. ReduceMusicVolume ducks to a fifth of the current volume and restores it after the given
 * seconds through Invoke.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SoundMenu : MonoBehaviour
{
    public static SoundMenu instance = null;
    private float currentMusicTime;    
    new public AudioSource audio;
    private float musicVolume = -1;

    private void Start()
    {
        DontDestroyOnLoad(gameObject);
        instance = this;
    }

    private void OnLevelWasLoaded(int lvl)
    {
        string scene = SceneManager.GetActiveScene().name;
        if (!scene.Equals("Game") && !scene.Equals("Loading") && !scene.Equals("Tutorial"))
        {
            if (SoundManager.IsMusicActive())
				audio.enabled = true;
        }
        else
        {
			audio.enabled = false;
			audio.time = 0;
        }
    }

    public void ReduceMusicVolume(float secs)
    {
        musicVolume = audio.volume;
        audio.volume = musicVolume * 0.2f;
        Invoke("RestoreMusicVolume", secs);
    }

    public void RestoreMusicVolume()
    {
        audio.volume = musicVolume;
    }

    public void Mute(bool on)
    {
        if (on)
            audio.enabled = false;
        else
            audio.enabled = true;
    }
}
