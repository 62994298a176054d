/*
 * Keeps the pause menu's sound and music icons and its localized texts in step with SoundManager
 * and LanguageManager. OnEnable refreshes all of them each time the menu is shown, and each toggle
 * plays a click, flips the setting, then redraws only its own icon.
 */
using UnityEngine;
using UnityEngine.UI;

public class PauseMenu : MonoBehaviour 
{

    public Image soundSymbol;
    public Image musicSymbol;

    public Sprite onSymbol;
    public Sprite offSymbol;

    public Text pausedText;
    public Text playText;

    void OnEnable()
    {
        UpdateMusicButton();
        UpdateSoundButton();
        UpdateTexts();
    }

    void UpdateTexts()
    {
        LanguageManager.Instance.SetText(ETEXT_TAG.PLAY, playText);
        LanguageManager.Instance.SetText(ETEXT_TAG.PAUSE, pausedText);
    }

    public void ToggleSound()
    {
        ButtonClicker.PlayClickSound();

        SoundManager.GetInstance().ToggleSound();
        UpdateSoundButton();
    }

    void UpdateSoundButton()
    {
        // Unassigned icons are skipped; both icons share the on and off sprites.
        if (soundSymbol)
        {
            soundSymbol.sprite = SoundManager.GetInstance().soundEnabled == true ? onSymbol : offSymbol;
        }
    }

    public void ToggleMusic()
    {
        ButtonClicker.PlayClickSound();

        SoundManager.GetInstance().ToggleMusic();
        UpdateMusicButton();
    }

    void UpdateMusicButton()
    {
        if (musicSymbol)
        {
            musicSymbol.sprite = SoundManager.GetInstance().musicEnabled == true ? onSymbol : offSymbol;
        }
    }

}
