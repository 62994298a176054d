/*
 * Runs a game session as a scene-wide singleton that the menus reach through GetInstance. Awake
 * registers the instance and enables the chosen input. Start loads the stored best score, and half
 * a second later CheckRestart either starts a run at once when the restart flag is set or tries
 * the Chartboost interstitial gated by the SHOWED_INTERSTITIAL key. StartGame either sends the
 * hero running or walks a timed chain of slide and jump prompts. While the state is STATE_GAME and
 * isPaused is false, Update drives section generation. HeroDied ends the run and shows the end
 * menu, and Reload and Restart reload the scene, destroying this object.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System;
using GoogleMobileAds.Api;
using GooglePlayGames;

public class Logic : MonoBehaviour
{
    [HideInInspector]
    public GameObject jumpButton;
    [HideInInspector]
    public GameObject slideButton;
    public string sceneName = "GameScene";
    public MenuManager menuManager;
    public GameObject warningSign;
    public SectionGenerator sectionGenerator;
    public TutorialSectionGenerator tutorialSectionGenerator;
    public DayNightCycle dayNightCycle;
    public Hero hero;
    public LeaderboardsManager leaderboards;
    public GameObject floorCollider;

    //text yo
    public Text scoreText;
    public Text speedText;
    public Text bestScoreText;

    public InputController[] inputs;
    /// <summary>
    /// Index into inputs of the controller wired to Jump and Slide; Awake applies the inspector
    /// value.
    /// </summary>
    public int activeInputIndex = 0;

    /// <summary>
    /// Seconds each tutorial prompt stays up before it closes itself; timeBetweenTutorials is the
    /// running time between the slide prompt closing and the jump prompt opening.
    /// </summary>
    public float tutorialDuration = 3.0f;
    public float timeBetweenTutorials = 6.0f;

    /// <summary>
    /// Freezes Update, Jump, Slide and MenuManager.Update; Pause, ShowPauseMenu and the delayed
    /// Unpause set it, and HeroDied clears it.
    /// </summary>
    public bool isPaused = false;

    private int _score = 0;
    private float _speed = 0;
    private int _bestScore;

    public enum GameState { STATE_MENU = 0, STATE_GAME };

    public delegate void GameStateChanged(GameState state);
    public static event GameStateChanged gameStateChangedCallback;

    private GameState _state = GameState.STATE_MENU;
    private FollowPlayer _camFollow;

    public AchievementsInfo achievementsInfo;
    public Hud hud;
    public Purchaser purchaser;
    private InputController _activeInput;

    private AudioSource[] allAudioSources;

    /// <summary>
    /// Reset by StartGame, set by the leaderboard callback and read through DidFinishPostingScore.
    /// </summary>
    private bool _didPostScore = false;
    private AudioSource _scoreSound;

    /// <summary>
    /// Generator of the current run: sectionGenerator normally, or tutorialSectionGenerator on the
    /// tutorial path, which stays in use for the rest of that run because LeaveTutorialJumpMenu
    /// does not switch it back.
    /// </summary>
    private SectionGenerator _sectionGenerator;

    /// <summary>
    /// Set while a prompt waits; Jump and Slide check them so the first matching press closes the
    /// prompt instead of moving the hero.
    /// </summary>
    private bool _showingJumpTutorial = false;
    private bool _showingSlideTutorial = false;

    /// <summary>
    /// Each Awake overwrites it with the newest Logic.
    /// </summary>
    private static Logic _instance;

    private InterstitialAd _adMobInterstitial;

    public static Logic GetInstance()
    {
        return _instance;
    }

    private void Awake()
    {
        Application.targetFrameRate = 60;

        _instance = this;
        _state = GameState.STATE_MENU;

        // Camera follow stays off on the menu; StartGame and the tutorial steps enable it and ease
        // its damp time toward 0.05.
        _camFollow = Camera.main.GetComponent<FollowPlayer>();
        _camFollow.enabled = false;

        _sectionGenerator = sectionGenerator;

        _scoreSound = GetComponent<AudioSource>();

        SetActiveInputForIndex(activeInputIndex);
    }

    // Use this for initialization
    void Start()
    {
        _score = 0;
        _bestScore = EncryptedPlayerPrefs.GetInt(GameConstants.BEST_SCORE_KEY);
        _speed = 0;

        if (admanager.AdManager.shouldDisplayAds())
        {
            _adMobInterstitial = admanager.AdManager.RequestInterstitial();
        }

        // Until CheckRestart runs half a second from now, LateUpdate keeps hiding the main menu's
        // best score when a restart is pending.
        Invoke("CheckRestart", 0.5f);
    }

    private void OnApplicationQuit()
    {
        // Removing the key on quit lets ShowChartboost pass its check again on the next launch.
        PlayerPrefs.DeleteKey(GameConstants.SHOWED_INTERSTITIAL);
    }

    void OnApplicationPause(bool paused)
    {
        // Pause and focus events can both arrive for one switch. MenuManager.ShowPauseMenu ignores
        // the second call once the pause menu is shown.
        if (paused && _state == GameState.STATE_GAME)
        {
            ShowPauseMenu();
        }
    }

    void OnApplicationFocus(bool focusStatus)
    {
        // Losing focus during a run pauses it the same way OnApplicationPause does.
        if (!focusStatus && _state == GameState.STATE_GAME)
        {
            ShowPauseMenu();
        }
    }

    void ShowChartboost()
    {
        // Shows only while PlayerPrefs has no SHOWED_INTERSTITIAL key; afterwards the key is set
        // through EncryptedPlayerPrefs.
        if (!PlayerPrefs.HasKey(GameConstants.SHOWED_INTERSTITIAL))
        {
            ChartboostSDK.Chartboost.showInterstitial(ChartboostSDK.CBLocation.MainMenu);
            EncryptedPlayerPrefs.SetInt(GameConstants.SHOWED_INTERSTITIAL, 1);
        }
    }

    void CheckRestart()
    {
        // The key is removed only after StartGame, because StartGame reads it to pick
        // LeaveMainMenuFromRestart, which swaps in the HUD without the main menu's hide animation.
        if (PlayerPrefs.HasKey(GameConstants.RESTART_GAME))
        {
            admanager.AdManager.notifyRestart();
            StartGame();
            PlayerPrefs.DeleteKey(GameConstants.RESTART_GAME);
        }
        else
        {
            ShowChartboost();
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (isPaused)
            return;

        switch (_state)
        {
            case GameState.STATE_MENU:
                UpdateMenu();
                break;

            case GameState.STATE_GAME:
                UpdateGame();
                break;
        }
    }

    void LateUpdate()
    {
        // While a restart is pending the best-score label and value are hidden every frame,
        // overriding what MainMenu.UpdateTexts fills in when the menu is enabled.
        if (PlayerPrefs.HasKey(GameConstants.RESTART_GAME))
        {
            //restart
            var mainMenu = menuManager.MainMenu.GetComponent<MainMenu>();
            if(mainMenu)
            {
                mainMenu.bestScoreLabel.enabled = false;
                mainMenu.bestScoreText.enabled = false;
            }
        }
    }

    void UpdateMenu()
    {
    }

    void UpdateGame()
    {
        if (isPaused)
        {
            return;
        }

        // Sections come from whichever generator StartGame chose.
        _sectionGenerator.GenerateSections();

        // Keeps the floor collider under the camera: only x is copied from the camera, and y and z
        // stay as they are.
        floorCollider.transform.localPosition = new Vector3(CameraInfo.cam.transform.position.x, floorCollider.transform.localPosition.y, floorCollider.transform.localPosition.z);

        _speed = hero.GetSpeed();
        // "F2" gives two decimals, e.g. a speed of 7.456 shows as "7.46".
        speedText.text = _speed.ToString("F2");
    }

    public void IncrementScore()
    {
        _score += 1;
        hud.PlayScoreAnimForScore(_score);
        _scoreSound.Play();

        //increment best score if necessary
        if (_score > _bestScore)
        {
            _bestScore = _score;
            EncryptedPlayerPrefs.SetInt(GameConstants.BEST_SCORE_KEY, _bestScore);
        }

        scoreText.text = _score.ToString();
        bestScoreText.text = _bestScore.ToString();
    }

    void ChangeState(GameState state)
    {
        _state = state;
        switch (_state)
        {
            case GameState.STATE_GAME:
                break;

            case GameState.STATE_MENU:
                break;
        }

        // Every call raises the event, even for the current state; on the tutorial path STATE_GAME
        // is raised twice, by LeaveMainMenu and by LeaveTutorialJumpMenu.
        gameStateChangedCallback(state);
    }

    public void StartGame()
    {
        // Per-run flags are reset so a prompt or score post from an earlier run does not carry
        // over.
        _didPostScore = false;
        _showingJumpTutorial = false;
        _showingSlideTutorial = false;

        //check restart
        if (PlayerPrefs.HasKey(GameConstants.SHOWED_TUTORIAL))
        {
            if (!PlayerPrefs.HasKey(GameConstants.RESTART_GAME))
            {
                LeaveMainMenu();
            }
            else
            {
                LeaveMainMenuFromRestart();
            }

            _camFollow.enabled = true;
            _camFollow.EvolveDampTimeTo(0.05f);

            hero.StartRunning();
            _sectionGenerator = sectionGenerator;
        }
        else
        {
            if (!PlayerPrefs.HasKey(GameConstants.RESTART_GAME))
            {
                LeaveMainMenu();
            }
            else
            {
                LeaveMainMenuFromRestart();
            }

            ShowTutorialSlide();
            _sectionGenerator = tutorialSectionGenerator;
        }
    }

    //TUTORIAIS
    void ShowTutorialSlide()
    {
        // The chain runs slide prompt, then running for timeBetweenTutorials, then jump prompt,
        // then normal play; each prompt closes after tutorialDuration or on the matching input,
        // whichever comes first.
        _showingJumpTutorial = false;
        _showingSlideTutorial = true;
        menuManager.ShowTutorialSlideMenu();
        Invoke("LeaveTutorialSlideMenu", tutorialDuration);

        _camFollow.enabled = true;
        _camFollow.EvolveDampTimeTo(0.05f);
    }

    public void LeaveTutorialSlideMenu()
    {
        _showingSlideTutorial = false;
        // Cancelling the timed call matters when a slide press closed the prompt first, so this
        // step cannot run twice.
        CancelInvoke("LeaveTutorialSlideMenu");

        menuManager.ShowGameHud();
        hero.StartRunning();
        Invoke("ShowTutorialJump", timeBetweenTutorials);
    }

    public void ShowTutorialJump()
    {
        _showingJumpTutorial = true;
        CancelInvoke("ShowTutorialJump");
        // The hero gets the same EnterMainMenu call ReturnToMainMenu uses while the jump prompt is
        // up; LeaveTutorialJumpMenu calls StartRunning afterwards.
        hero.EnterMainMenu();
        menuManager.ShowTutorialJumpMenu();
        Invoke("LeaveTutorialJumpMenu", tutorialDuration);
    }

    public void LeaveTutorialJumpMenu()
    {
        _showingJumpTutorial = false;
        _showingSlideTutorial = false;
        CancelInvoke("LeaveTutorialJumpMenu");
        // Once stored, later runs skip the tutorial, and HeroDied and MenuManager start requesting
        // ads.
        EncryptedPlayerPrefs.SetInt(GameConstants.SHOWED_TUTORIAL, 1);

        ChangeState(GameState.STATE_GAME);

        menuManager.ShowGameHud();
        hero.StartRunning();

        _camFollow.enabled = true;
        _camFollow.EvolveDampTimeTo(0.05f);
    }

    void LeaveMainMenu()
    {
        ChangeState(GameState.STATE_GAME);
        menuManager.ShowGameHud();
    }

    void LeaveMainMenuFromRestart()
    {
        ChangeState(GameState.STATE_GAME);
        menuManager.ShowGameHudSkipHide();
    }

    public void ShowPauseMenu()
    {
        ButtonClicker.PlayClickSound();
        // A pending Unpause from the resume delay must not end this pause.
        CancelInvoke("Unpause");
        menuManager.ShowPauseMenu(_score);
        isPaused = true;

        jumpButton.SetActive(false);
        slideButton.SetActive(false);
    }

    public void LeavePauseMenu()
    {
        ButtonClicker.PlayClickSound();
        // Controls return at once, but the game stays frozen for 3 seconds until Unpause runs.
        menuManager.ShowGameHud();
        jumpButton.SetActive(true);
        slideButton.SetActive(true);
        Invoke("Unpause", 3.0f);
    }

    public void ReturnToMainMenu()
    {
        hero.EnterMainMenu();
        menuManager.ShowMainMenu();
    }

    public void HeroHitEntrance(GameObject obj)
    {
        // Trigger hits go to the active area of the current generator, which is the tutorial one
        // during the tutorial.
        _sectionGenerator.GetActiveArea().HeroHitEntrance(obj);
    }

    public void HeroHitExit(GameObject obj)
    {
        _sectionGenerator.GetActiveArea().HeroHitExit(obj);
    }

    public void ToggleGodMode()
    {
        hero.godMode = !hero.godMode;
    }

    void PostScoreCallback(Facebook.Unity.IGraphResult r)
    {
        _didPostScore = true;
    }

    void ProcessScore(int score)
    {
        // Thresholds are cumulative: a score of 80 unlocks score_30, score_50 and score_75 in one
        // call.
        if (_score >= 30)
        {
            achievementsInfo.UnlockAchievementWithId("score_30");
        }

        if (_score >= 50)
        {
            achievementsInfo.UnlockAchievementWithId("score_50");
        }

        if (_score >= 75)
        {
            achievementsInfo.UnlockAchievementWithId("score_75");
        }

        if (_score >= 100)
        {
            achievementsInfo.UnlockAchievementWithId("score_100");
        }

        if (_score >= 150)
        {
            achievementsInfo.UnlockAchievementWithId("score_150");
        }
    }

    public void HeroDied()
    {
        isPaused = false;

        // A death in the gap between prompts cancels the pending jump prompt so it cannot open
        // over the end menu.
        CancelInvoke("ShowTutorialJump");

        _sectionGenerator.CancelInvokes();

        ProcessScore(_score);

        PostScore(_score, PostScoreCallback);

        menuManager.ShowEndMenu(_score, _bestScore);

        ChangeState(GameState.STATE_MENU);

        // The interstitial is shown only after the tutorial has been completed once, and only when
        // AdManager allows it.
        if (PlayerPrefs.HasKey(GameConstants.SHOWED_TUTORIAL) &&
                    admanager.AdManager.shouldDisplayAdMobInterstitial())
        {
            _adMobInterstitial.Show();
            admanager.AdManager.notifyShowInterstitial();
        }
    }

    void PostScore(int score, Facebook.Unity.FacebookDelegate<Facebook.Unity.IGraphResult> APICallback)
    {
        leaderboards.PostScoreWithLeaderboardId(score, "bestDistance", APICallback);
    }

    void CommonReload()
    {
        // The day-night position is stored as a normalized time before the scene reloads.
        EncryptedPlayerPrefs.SetFloat(GameConstants.DAY_CYCLE_KEY, dayNightCycle.GetNormalizedTime());
        SceneManager.LoadScene(sceneName);
        // Deactivating right after LoadScene stops this object's Update and LateUpdate from
        // running again before Destroy takes effect.
        gameObject.SetActive(false);
        Destroy(gameObject);
    }

    public void Reload()
    {
        ButtonClicker.PlayClickSound();
        CommonReload();
    }

    public void Restart()
    {
        ButtonClicker.PlayClickSound();
        // The flag outlives the reload; the new scene's CheckRestart sees it and starts a run
        // without the main menu.
        EncryptedPlayerPrefs.SetInt(GameConstants.RESTART_GAME, 1);
        CommonReload();
    }

    public InputController ActiveInput()
    {
        return _activeInput;
    }

    public void SetActiveInputForIndex(int index)
    {
        // Every controller is disabled first; an index at or past inputs.Length leaves them all
        // disabled and keeps the previous activeInputIndex and _activeInput.
        for (var i = 0; i<inputs.Length; i++)
        {
            inputs[i].enabled = false;
        }

        if(index >= inputs.Length)
        {
            return;
        }

        activeInputIndex = index;
        _activeInput = inputs[index];
        _activeInput.enabled = true;
        // Assigning rather than adding replaces any earlier handler on this controller.
        _activeInput.jumpEvent = Jump;
        _activeInput.slideEvent = Slide;
    }

    public void Jump()
    {
        // Input is ignored on menus and while paused, including the 3-second resume delay.
        if(_state == GameState.STATE_MENU || isPaused)
        {
            return;
        }

        // During the jump prompt the press only closes it; the hero jumps on the next press.
        if (_showingJumpTutorial)
        {
            LeaveTutorialJumpMenu();
            return;
        }

        hero.Jump();
    }

    public void Slide()
    {
        if (_state == GameState.STATE_MENU || isPaused)
        {
            return;
        }

        // Likewise, the first slide press during the slide prompt starts the run instead of
        // sliding.
        if (_showingSlideTutorial)
        {
            LeaveTutorialSlideMenu();
            return;
        }

        hero.Slide();
    }

    public int GetLatestScore()
    {
        return _score;
    }

    public GameState GetGameState()
    {
        return _state;
    }

    public void StopAllAudio()
    {
        // FindObjectsOfType returns sources on active objects at call time, so the array is
        // rebuilt on each call.
        allAudioSources = UnityEngine.Object.FindObjectsOfType(typeof(AudioSource)) as AudioSource[];

        foreach (AudioSource aud in allAudioSources)
        {
            aud.Stop();
        }
    }

    public void Pause()
    {
        isPaused = true;
    }

    public void Unpause()
    {
        isPaused = false;
    }

    public bool DidFinishPostingScore()
    {
        return _didPostScore;
    }

    public SectionGenerator GetSectionGenerator()
    {
        return _sectionGenerator;
    }

    public int GetScore()
    {
        return _score;
    }

    public int GetBestScore()
    {
        return _bestScore;
    }

    public void ShakeCamera()
    {
        _camFollow.StartShake();
    }

    public void BuyNoAds()
    {
        purchaser.BuyNonConsumable();
    }

    public void RestorePurchases()
    {
        purchaser.RestorePurchases();
    }
}
