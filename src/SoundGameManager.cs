/*
 * Plays sounds for a game scene, gated by the global SoundManager settings. Music plays by index
 * only when music is on and the index is in range; effects are looked up by name among this
 * object's direct children and, when no child matches, handed to SoundManager to load from
 * Resources, optionally delayed by a time in seconds.
 */
using UnityEngine;

public class SoundGameManager : MonoBehaviour {
    public AudioSource[] effects;
    public AudioSource[] musics;

    public void PlayMusic(int id)
    {
        if (!SoundManager.IsMusicActive())
            return;

        if (id >= 0 && id < musics.Length)
        {
            musics[id].Play();

        }
    }
    public void PlayFx(string soundName)
    {
        if (!SoundManager.IsEffectsActive())
            return;
        Transform sound = transform.Find(soundName);

        if (sound)
        {
            sound.GetComponent<AudioSource>().Play();
        }
        else
        {
            SoundManager.instance.PlayResourceFX(soundName);
        }

    }

    public void PlayFx(string soundName, float time)
    {
        if (!SoundManager.IsEffectsActive())
            return;
        Transform sound = transform.Find(soundName);
        if (sound)
        {
            sound.GetComponent<AudioSource>().PlayDelayed(time);
        }    
        else
        {
            SoundManager.instance.PlayResourceFX(soundName, time);
        }    
    }
}
