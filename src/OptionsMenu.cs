/*
 * Drives the options panel: each time it is enabled, it redraws the sound and music icons from
 * SoundManager, the localized labels and the Facebook button label. The toggles forward to
 * SoundManager and redraw from its new flag, and the language arrows switch language and rerun
 * UpdateTexts. The account buttons log Facebook in or out and sign out of Google Play Games.
 */
using UnityEngine.UI;
using GooglePlayGames;

public class OptionsMenu : UnityEngine.MonoBehaviour
{
    public Image soundSymbol;
    public Image musicSymbol;
    public Text facebookButtonText;
    public Button facebookButton;
    public Button gameServicesButton;
    public Button restorePurchasesButton;
    public UnityEngine.Sprite onSymbol;
    public UnityEngine.Sprite offSymbol;

    public Text gameServicesButtonText;

    public Text languageText;
    public Text languageNameText;

    public Text optionsText;
    public Text loginText;

    // Use this for initialization
    void Start()
    {
        UpdateFacebookButtonText();
        // On this panel the game-services button is shown and the restore-purchases button is
        // hidden.
        gameServicesButton.gameObject.SetActive(true);
        restorePurchasesButton.gameObject.SetActive(false);
    }

    void OnEnable()
    {
        UpdateFacebookButtonText();
        UpdateMusicButton();
        UpdateSoundButton();
        UpdateTexts();
    }

    void UpdateTexts()
    {
        // The game-services button gets the LOGOUT text because GameServiceButton only signs out.
        LanguageManager.Instance.SetText(ETEXT_TAG.LOGOUT, gameServicesButtonText);
        LanguageManager.Instance.SetText(ETEXT_TAG.LANGUAGE, languageText);
        LanguageManager.Instance.SetText(ETEXT_TAG.OPTIONS, optionsText);
        LanguageManager.Instance.SetText(ETEXT_TAG.LOGIN, loginText);
        languageNameText.text = LanguageManager.Instance.CurrentLanguageName();
        UpdateFacebookButtonText();
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void GoToMainMenu()
    {
        ButtonClicker.PlayClickSound();
        Logic.GetInstance().menuManager.ShowMainMenu();
    }

    public void ToggleSound()
    {
        ButtonClicker.PlayClickSound();
        SoundManager.GetInstance().ToggleSound();
        UpdateSoundButton();
    }

    void UpdateSoundButton()
    {
        if (soundSymbol)
        {
            // The icon reads the flag after the toggle, so it shows the new state: e.g. sound on,
            // toggle, and offSymbol appears.
            soundSymbol.sprite = SoundManager.GetInstance().soundEnabled ? onSymbol : offSymbol;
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
            musicSymbol.sprite = SoundManager.GetInstance().musicEnabled ? onSymbol : offSymbol;
        }
    }

    public void FacebookButton()
    {
        ButtonClicker.PlayClickSound();
        // Logout sets the LOGIN label right away; login sets the label later in
        // FacebookLoginResult from FB.IsLoggedIn, whatever the result flag says.
        if (Facebook.Unity.FB.IsLoggedIn)
        {
            TelletixFacebook.Logout();
            LanguageManager.Instance.SetText(ETEXT_TAG.LOGIN, facebookButtonText);
        }
        else
        {
            TelletixFacebook.Login(FacebookLoginResult);
        }
    }

    void FacebookLoginResult(bool result)
    {
        UpdateFacebookButtonText();
    }

    public void GameServiceButton()
    {
        ButtonClicker.PlayClickSound();
        PlayGamesPlatform.Instance.SignOut();
    }

    void UpdateFacebookButtonText()
    {
        // Start, OnEnable and UpdateTexts all call this, so an unassigned label is skipped.
        if (facebookButtonText == null)
            return;

        ETEXT_TAG usedTag = ETEXT_TAG.LOGIN;

        if (Facebook.Unity.FB.IsLoggedIn)
        {
            usedTag = ETEXT_TAG.LOGOUT;
        }

        LanguageManager.Instance.SetText(usedTag, facebookButtonText);
    }

    public void PreviousLanguage()
    {
        LanguageManager.TogglePreviousLanguage();
        // UpdateTexts runs after the switch so every label and the language name show the new
        // language.
        UpdateTexts();
    }

    public void NextLanguage()
    {
        LanguageManager.ToggleNextLanguage();
        UpdateTexts();
    }

    public void RestorePurchases()
    {
        Logic.GetInstance().RestorePurchases();
    }
}
