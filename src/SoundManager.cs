/*
 * Holds the sound and music switches: Awake loads them from PlayerPrefs, where a missing key reads
 * as 1 and so as on, and each toggle writes its switch back at once.
 */
using UnityEngine;

/// <summary>
/// Keeps the sound and music switches (in PlayerPrefs) and plays sounds only while sound is on.
/// </summary>
public class SoundManager : MonoBehaviour
{
    const string soundKey = "SoundEnabled";
    const string musicKey = "MusicEnabled";

    public AudioSource music;
    public bool soundEnabled = true;
    public bool musicEnabled = true;

    static SoundManager _instance;

    public static SoundManager GetInstance()
    {
        return _instance;
    }

    void Awake()
    {
        // The last Awake to run owns the static instance; before any Awake has run, GetInstance
        // returns null.
        _instance = this;
        soundEnabled = PlayerPrefs.GetInt(soundKey, 1) == 1;
        musicEnabled = PlayerPrefs.GetInt(musicKey, 1) == 1;
    }

    void Start()
    {
        if (musicEnabled)
        {
            music.Play();
        }
    }

    public void PlayAudioSource(AudioSource source)
    {
        if (soundEnabled)
        {
            source.Play();
        }
    }

    public void ToggleSound()
    {
        // Only later PlayAudioSource calls see the change; a source that is already playing is not
        // stopped.
        soundEnabled = !soundEnabled;
        PlayerPrefs.SetInt(soundKey, soundEnabled ? 1 : 0);
    }

    public void ToggleMusic()
    {
        musicEnabled = !musicEnabled;
        PlayerPrefs.SetInt(musicKey, musicEnabled ? 1 : 0);
        if (musicEnabled)
        {
            music.Play();
        }
        else
        {
            music.Stop();
        }
    }
}
