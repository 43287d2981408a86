/*
 * Persistent sound hub: one instance survives scene loads, keeps on/off flags for master, music
 * and effects in PlayerPrefs, and plays clips from its arrays, its child objects or Resources.
 * Music and effects count as active only when the master flag is also nonzero. Index-based calls
 * ignore out-of-range ids, and string-based calls prefer a child AudioSource with that name and
 * fall back to loading a clip into the object's own AudioSource.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour
{
    public static SoundManager instance = null;

    public AudioSource[] effects;
    public AudioSource[] musics;

    private AudioSource audioSource;

    // Indexes into effects, for PlayFx(int).
    public static class SFX { public const int ButtonClick = 0, DoorOpen = 1; }

    void Awake()
    {
        // A newer instance wins: the older object is destroyed and an error logged, so instance
        // points at the last one awakened.
        if (instance != null && instance != this)
        {
            Destroy(instance.gameObject);
            Debug.LogError("Sound Manager already instanced at scene...");
        }
        instance = this;

        DontDestroyOnLoad(gameObject);

        // PlayResourceFX loads clips into this AudioSource, so one must be on the same GameObject.
        audioSource = GetComponent<AudioSource>();

    }


    private void Start()
    {
        ActivaPorPrimeraVez();
    }

    public static bool IsMusicActive()
    {
        // Master off overrides the music flag; with master on any nonzero value counts as on, and
        // a missing key reads as 0, meaning off.
        if (!IsMasterSoundActive())
            return false;

        return PlayerPrefs.GetInt("sound_music") != 0;
    }

    public static void SetMusicActive(bool on)
    {
        PlayerPrefs.SetInt("sound_music", (on ? 1 : 0));
    }

    public static bool IsEffectsActive()
    {
        if (!IsMasterSoundActive())
            return false;

        return PlayerPrefs.GetInt("sound_effects") != 0;
    }

    public static void SetEffectActive(bool on)
    {
        PlayerPrefs.SetInt("sound_effects", (on ? 1 : 0));
    }

    public static bool IsMasterSoundActive()
    {
        return PlayerPrefs.GetInt("master_sound") != 0;
    }

    public static void SetMasterSoundActive(bool on)
    {
        PlayerPrefs.SetInt("master_sound", (on ? 1 : 0));
    }

    /// <summary>
    /// Plays nothing for a negative id, an id at or past effects.Length, or effects turned off.
    /// </summary>
    public void PlayFx(int id)
    {
        if (id >= 0 && id < effects.Length && IsEffectsActive())
        {
            effects[id].Play();
        }
    }

    /// <summary>
    /// Unlike PlayFx, this also stops the track at that index when music is off, so calling it
    /// after a settings change silences it.
    /// </summary>
    public void PlayMusic(int id)
    {
        if (id >= 0 && id < musics.Length)
        {

            if (IsMusicActive())
                musics[id].Play();
            else
                musics[id].Stop();
        }
    }

    /// <summary>
    /// Reproduce en efecto al cabo de un tiempo
    /// </summary>
    public void PlayFx(int id, float time)
    {
        if (id >= 0 && id < effects.Length && IsEffectsActive())
        {
            effects[id].PlayDelayed(time);
        }
    }

    public void PlayFx(string soundName)
    {
        if (!IsEffectsActive())
            return;
        Transform sound = transform.Find(soundName);

        if (sound)
        {
            sound.GetComponent<AudioSource>().Play();
        }
        else
        {
            PlayResourceFX(soundName);
        }

    }

    public void PlayFx(string soundName, float time)
    {
        if (!IsEffectsActive())
            return;
        Transform sound = transform.Find(soundName);
        if (sound)
        {
            sound.GetComponent<AudioSource>().PlayDelayed(time);
        }
        else
        {
            PlayResourceFX(soundName, time);
        }
    }

    /// <summary>
    /// Loads the clip by Resources path on every call and replaces whatever clip the AudioSource
    /// held; a missing or non-audio asset gives a null clip.
    /// </summary>
    public void PlayResourceFX(string soundName)
    {
        audioSource.clip = Resources.Load(soundName) as AudioClip;
        audioSource.Play();
    }


    public void PlayResourceFX(string soundName, float time)
    {
        audioSource.clip = Resources.Load(soundName) as AudioClip;        
        audioSource.PlayDelayed(time);
    }

    /// <summary>
    /// On first run, while "sound_unset" has never been written, turns master, effects and music on
    /// and writes that key so later starts keep the player's choices.
    /// </summary>
    private void ActivaPorPrimeraVez()
    {

        if (!PlayerPrefs.HasKey("sound_unset"))
        {
            PlayerPrefs.SetInt("master_sound", 1);
            PlayerPrefs.SetInt("sound_effects", 1);
            PlayerPrefs.SetInt("sound_music", 1);
            PlayerPrefs.SetInt("sound_unset", 1);
        }

    }

}
