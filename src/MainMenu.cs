/*
 * Runs the main menu panel: each time it is enabled, it shows or hides the remove-ads button by
 * AdManager.shouldDisplayAds, fills the localized labels and reads the stored best score. Its
 * buttons play the click sound and forward to the Logic singleton or its MenuManager, and the
 * Facebook button hides itself after a successful login.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainMenu : MonoBehaviour
{
    public Sprite googlePlayServices;
    public Sprite gameCenter;
    public Button gameServicesButton;
    public GameObject btnFacebook;
    public GameObject btnRemoveAds;

    public Text loginText;
    public Text briteTraText;
    public Text playText;
    public Text optionsText;
    public Text moreDudeText;
    public Text bestScoreLabel;
    public Text bestScoreText;

    // Use this for initialization
    void Start()
    {
        gameServicesButton.image.sprite = googlePlayServices;
    }

    /// <summary>
    /// Runs whenever MenuManager activates this panel, so the ad button and best score refresh on
    /// every return to the menu.
    /// </summary>
    void OnEnable()
    {
        if (admanager.AdManager.shouldDisplayAds())
        {
            btnRemoveAds.SetActive(true);
        }
        else
        {
            btnRemoveAds.SetActive(false);
        }

        UpdateTexts();
    }

    void UpdateTexts()
    {
        LanguageManager.Instance.SetText(ETEXT_TAG.LOGIN, loginText);
        LanguageManager.Instance.SetText(ETEXT_TAG.PLAY, playText);
        LanguageManager.Instance.SetText(ETEXT_TAG.OPTIONS, optionsText);
        LanguageManager.Instance.SetText(ETEXT_TAG.MORE_BRITETRA, moreDudeText);
        // Logic.LateUpdate hides this value while a restart is pending.
        bestScoreText.text = EncryptedPlayerPrefs.GetInt(GameConstants.BEST_SCORE_KEY).ToString();
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void OnGameServiceClicked()
    {
        ButtonClicker.PlayClickSound();
        Logic.GetInstance().leaderboards.ShowLeaderboards();
    }

    public void PlayButtonClicked()
    {
        ButtonClicker.PlayClickSound();
        Logic.GetInstance().StartGame();
    }

    public void OptionsButtonClicked()
    {
        ButtonClicker.PlayClickSound();
        Logic.GetInstance().menuManager.ShowOptionsMenu();
    }

    public void BriteTraButtonClicked()
    {
        ButtonClicker.PlayClickSound();
        Logic.GetInstance().menuManager.ShowBriteTraMenu();
    }

    public void FacebookButtonClicked()
    {
        ButtonClicker.PlayClickSound();
        TelletixFacebook.Login(FacebookLoginResult);
    }

    void FacebookLoginResult(bool result)
    {
        // A failed login leaves the button visible so the player can try again.
        if(result)
        {
            btnFacebook.SetActive(false);
        }
        else
        {
            btnFacebook.SetActive(true);
        }
    }

    public void BuyNoAds()
    {
        Logic.GetInstance().BuyNoAds();
    }
}
