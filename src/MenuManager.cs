/*
 * Switches between eight UI panels so that one is shown and at most the previous one lingers for
 * its hide animation. ChangeState records the outgoing panel and animator, activates the new
 * panel, and plays the animator states "<Name>Hide" and "<Name>Show", whose names come from
 * StateToName. Update later deactivates the outgoing panel once its hide state has played through.
 * Start caches each panel's Animator and opens the main menu, and the public Show methods are the
 * entry points Logic and the other menus call.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuManager : MonoBehaviour
{
    public GameObject MainMenu;
    public GameObject OptionsMenu;
    public GameObject BriteTraMenu;
    public GameObject EndMenu;
    public GameObject HudMenu;
    public GameObject PauseMenu;
    public GameObject TutorialSlideMenu;
    public GameObject TutorialJumpMenu;
    public Text pauseScoreText;
    public Text scoreText;
    public Text bestScoreText;

    Animator _mainMenuAnim;
    Animator _optionsAnim;
    Animator _briteTraAnim;
    Animator _endMenuAnim;
    Animator _hudMenuAnim;
    Animator _pauseMenuAnim;
    Animator _tutorialSlideMenuAnim;
    Animator _tutorialJumpMenuAnim;
    Animator _currentMenuAnim;
    Animator _prevMenuAnim;

    /// <summary>
    /// COUNT means no panel yet: StateToName returns an empty string for it, and the first
    /// ChangeState has no previous animator, so no hide animation plays.
    /// </summary>
    MenuState _state = MenuState.COUNT;
    string _previousStateName;

    /// <summary>
    /// The panel still visible while its hide animation runs; Update or a skip-hide change clears
    /// it.
    /// </summary>
    GameObject _previousMenu;
    GameObject _activeMenu;

    // Use this for initialization
    void Start()
    {
        // Several panels are switched on while their Animator is fetched, then every panel is
        // switched off before ShowMainMenu opens the first one.
        bool activeStatus = true;
        MainMenu.SetActive(activeStatus);
        EndMenu.SetActive(activeStatus);
        HudMenu.SetActive(activeStatus);
        OptionsMenu.SetActive(activeStatus);
        BriteTraMenu.SetActive(activeStatus);
        _mainMenuAnim = MainMenu.GetComponent<Animator>();
        _optionsAnim = OptionsMenu.GetComponent<Animator>();
        _briteTraAnim = BriteTraMenu.GetComponent<Animator>();
        _endMenuAnim = EndMenu.GetComponent<Animator>();
        _pauseMenuAnim = PauseMenu.GetComponent<Animator>();
        _hudMenuAnim = HudMenu.GetComponent<Animator>();
        _tutorialSlideMenuAnim = TutorialSlideMenu.GetComponent<Animator>();
        _tutorialJumpMenuAnim = TutorialJumpMenu.GetComponent<Animator>();

        activeStatus = false;
        MainMenu.SetActive(activeStatus);
        EndMenu.SetActive(activeStatus);
        HudMenu.SetActive(activeStatus);
        OptionsMenu.SetActive(activeStatus);
        BriteTraMenu.SetActive(activeStatus);
        PauseMenu.SetActive(activeStatus);
        TutorialSlideMenu.SetActive(activeStatus);
        TutorialJumpMenu.SetActive(activeStatus);

        ShowMainMenu();
    }

    // Update is called once per frame
    void Update()
    {
        // While Logic is paused the cleanup waits, so a panel hidden on leaving the pause menu
        // stays active until Unpause runs.
        if(Logic.GetInstance().isPaused)
        {
            return;
        }

        if (_prevMenuAnim)
        {
            // The outgoing panel is deactivated only once its current state has played past its
            // end and is no longer blending.
            if (_prevMenuAnim.GetCurrentAnimatorStateInfo(0).normalizedTime > 1.0f &&
                    !_prevMenuAnim.IsInTransition(0))
            {
                // The name check ties cleanup to the hide clip: e.g. leaving the options panel
                // waits for "OptionsHide", and while any other clip plays the panel stays active.
                if (_prevMenuAnim.GetCurrentAnimatorStateInfo(0).IsName(_previousStateName + "Hide"))
                {
                    _previousMenu.SetActive(false);
                    _previousMenu = null;
                }
            }
        }
    }

    string StateToName(MenuState state)
    {
        switch (state)
        {
            case MenuState.MENU_MAIN_MENU:
                return "MainMenu";
            case MenuState.MENU_OPTIONS:
                return "Options";
            case MenuState.MENU_BRITETRA:
                return "Leaderboard";
            case MenuState.MENU_GAME:
                return "Hud";
            case MenuState.MENU_END_GAME:
                return "EndMenu";
            case MenuState.MENU_PAUSE_GAME:
                return "PauseMenu";
            case MenuState.MENU_TUTORIAL_SLIDE_GAME:
                // Both tutorial panels share "TutorialMenu", so their animators are played with
                // TutorialMenuShow and TutorialMenuHide.
                return "TutorialMenu";
            case MenuState.MENU_TUTORIAL_JUMP_GAME:
                return "TutorialMenu";

            // COUNT and any unlisted state give an empty name, so the played states become just
            // "Hide" or "Show".
            default:
                return string.Empty;
        }
    }

    /// <summary>
    /// Keeps only the given panel active; called with null, every panel is switched off.
    /// </summary>
    void DisableAllMenusBut(GameObject menu)
    {
        MainMenu.SetActive(menu == MainMenu ? true : false);
        EndMenu.SetActive(menu == EndMenu ? true : false);
        HudMenu.SetActive(menu == HudMenu ? true : false);
        OptionsMenu.SetActive(menu == OptionsMenu ? true : false);
        BriteTraMenu.SetActive(menu == BriteTraMenu ? true : false);
        PauseMenu.SetActive(menu == PauseMenu ? true : false);
        TutorialSlideMenu.SetActive(menu == TutorialSlideMenu ? true : false);
        TutorialJumpMenu.SetActive(menu == TutorialJumpMenu ? true : false);
    }

    /// <summary>
    /// Animated switch; ShowGameHudSkipHide is the only caller passing true.
    /// </summary>
    void ChangeState(MenuState state)
    {
        ChangeState(state, false);
    }

    void ChangeState(MenuState state, bool skipHideAnim)
    {
        // Previous state, animator and panel are captured before the switch below overwrites the
        // current ones.
        _prevMenuAnim = _currentMenuAnim;
        _previousStateName = StateToName(_state);
        _previousMenu = _activeMenu;

        switch (state)
        {
            case MenuState.MENU_MAIN_MENU:
                {
                    _activeMenu = MainMenu;
                    _currentMenuAnim = this._mainMenuAnim;
                    break;
                }

            case MenuState.MENU_OPTIONS:
                {
                    _activeMenu = OptionsMenu;
                    _currentMenuAnim = _optionsAnim;
                    break;
                }

            case MenuState.MENU_BRITETRA:
                {
                    _activeMenu = BriteTraMenu;
                    _currentMenuAnim = _briteTraAnim;
                    break;
                }
            
            case MenuState.MENU_GAME:
                {
                    _activeMenu = HudMenu;
                    _currentMenuAnim = _hudMenuAnim;
                    break;
                }

            case MenuState.MENU_END_GAME:
                {
                    _activeMenu = EndMenu;
                    _currentMenuAnim = _endMenuAnim;
                    break;
                }

            case MenuState.MENU_PAUSE_GAME:
                {
                    _activeMenu = PauseMenu;
                    _currentMenuAnim = _pauseMenuAnim;
                    break;
                }

            case MenuState.MENU_TUTORIAL_SLIDE_GAME:
                {
                    _activeMenu = TutorialSlideMenu;
                    _currentMenuAnim = _tutorialSlideMenuAnim;
                    break;
                }

            case MenuState.MENU_TUTORIAL_JUMP_GAME:
                {
                    _activeMenu = TutorialJumpMenu;
                    _currentMenuAnim = _tutorialJumpMenuAnim;
                    break;
                }
        }

        // Everything except the outgoing panel is switched off so it stays visible for its hide
        // animation, then the new panel is activated; re-entering the panel already shown disables
        // nothing.
        if (_previousMenu != _activeMenu)
        {
            DisableAllMenusBut(_previousMenu);
        }
        _activeMenu.SetActive(true);

        _state = state;

        if (_prevMenuAnim)
        {
            // skipHideAnim drops the outgoing panel at once instead of animating it out, leaving
            // Update nothing to clean up.
            if (!skipHideAnim)
            {
                _prevMenuAnim.Play(_previousStateName + "Hide");
            }
            else
            {
                _previousMenu.SetActive(false);
                _previousMenu = null;
            }
        }

        string stateNewName = StateToName(_state) + "Show";

        if(_currentMenuAnim)
        {
            _currentMenuAnim.Play(stateNewName);
        }

        //if returning to menu.. might have to request the banner again
        if (PlayerPrefs.HasKey(GameConstants.SHOWED_TUTORIAL) && admanager.AdManager.shouldDisplayAds())
        {
            admanager.AdManager.RequestBanner();
        }
    }

    public void ShowGameHud()
    {
        ChangeState(MenuState.MENU_GAME);
    }

    public void ShowGameHudSkipHide()
    {
        ChangeState(MenuState.MENU_GAME, true);
    }

    public void ShowMainMenu()
    {
        ChangeState(MenuState.MENU_MAIN_MENU);
    }

    public void ShowOptionsMenu()
    {
        ChangeState(MenuState.MENU_OPTIONS);
    }

    public void ShowBriteTraMenu()
    {
        ChangeState(MenuState.MENU_BRITETRA);
    }

    public void ShowEndMenu(int score, int bestScore)
    {
        ChangeState(MenuState.MENU_END_GAME);
        // Label and number are joined by a colon, e.g. a localized "Score" and 12 give "Score:12".
        scoreText.text = LanguageManager.Instance.GetText((int)ETEXT_TAG.SCORE).Text + ":" + score.ToString();
        bestScoreText.text = LanguageManager.Instance.GetText((int)ETEXT_TAG.BEST_SCORE).Text + ":" + bestScore.ToString();
    }

    public void ShowTutorialSlideMenu()
    {
        ChangeState(MenuState.MENU_TUTORIAL_SLIDE_GAME);
    }

    public void ShowTutorialJumpMenu()
    {
        ChangeState(MenuState.MENU_TUTORIAL_JUMP_GAME);
    }

    public void ShowPauseMenu(int score)
    {
        // Repeated requests while the pause menu is shown return here; one during the resume delay
        // shows it again.
        if (_state == MenuState.MENU_PAUSE_GAME)
            return;

        // Score text is filled before the panel switch, in the same label:number form as the end
        // menu.
        pauseScoreText.text = LanguageManager.Instance.GetText((int)ETEXT_TAG.SCORE).Text + ":" + score.ToString();
        ChangeState(MenuState.MENU_PAUSE_GAME);
    }
}
