using UnityEngine;

/// <summary>
/// Holds the button click sound; any menu plays it through PlayClickSound.
/// </summary>
public class ButtonClicker : MonoBehaviour
{
    static AudioSource _click;

    void Awake()
    {
        _click = GetComponent<AudioSource>();
    }

    public static void PlayClickSound()
    {
        SoundManager.GetInstance().PlayAudioSource(_click);
    }
}
