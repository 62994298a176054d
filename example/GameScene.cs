/*
 * Builds the whole game scene in code from small helpers that create an object, add components and
 * set their fields. Build makes the Logic object and its managers, the sound objects, the hero,
 * the floor, the camera and the two inputs, then calls BuildScenery and BuildMenus, which store
 * what they make into fields of Logic, MenuManager and the menus. Sections, trees and the score
 * entry are made once and turned into prefabs by Engine.MakePrefab; areas and menus receive those
 * prefabs. The four static sprites are shared, so several menus hold the same sprite objects.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the scene GameScene from the game's classes, with the fields that the scene sets. The art
/// is blank: sprites and colliders only have sizes.
/// </summary>
public static class GameScene
{
    /// <summary>
    /// Only the names are set; Program.Print shows an Image's sprite by its name, so these names
    /// are what appears on screen.
    /// </summary>
    static readonly Sprite onSymbol = new Sprite { name = "on" };
    static readonly Sprite offSymbol = new Sprite { name = "off" };
    /// <summary>
    /// Given to both MainMenu and EndMenu, so both menus reference the same two sprites.
    /// </summary>
    static readonly Sprite googlePlaySprite = new Sprite { name = "google play" };
    static readonly Sprite gameCenterSprite = new Sprite { name = "game center" };

    /// <summary>
    /// Sets localPosition before SetParent with worldPositionStays false, so x and y stay local to
    /// the parent; with no parent they are world coordinates.
    /// </summary>
    static GameObject Make(string name, Transform parent = null, float x = 0, float y = 0)
    {
        var go = new GameObject(name);
        go.transform.localPosition = new Vector3(x, y, 0);
        if (parent != null) go.transform.SetParent(parent, false);
        return go;
    }

    /// <summary>
    /// The Text goes on a new child, and callers keep the returned Text so they can change it
    /// later.
    /// </summary>
    static Text Label(string name, Transform parent, string text = "")
    {
        Text label = Make(name, parent).AddComponent<Text>();
        label.text = text;
        return label;
    }

    /// <summary>
    /// The Image is added before the Button on the same object. Program's click command looks
    /// buttons up by this object name, so the name is what a user types.
    /// </summary>
    static Button Press(string name, Transform parent, Action onClick)
    {
        GameObject go = Make(name, parent);
        go.AddComponent<Image>();
        Button button = go.AddComponent<Button>();
        button.onClick.AddListener(onClick);
        return button;
    }

    /// <summary>
    /// Each menu starts inactive, so none of its labels or buttons is active until the menu object
    /// itself is activated.
    /// </summary>
    static GameObject Menu(string name, Transform canvas)
    {
        GameObject menu = Make(name, canvas);
        menu.AddComponent<Animator>();
        menu.SetActive(false);
        return menu;
    }

    /// <summary>
    /// Only the size is set. A trigger box reports overlaps instead of blocking movement.
    /// </summary>
    static BoxCollider2D Box(GameObject go, float width, float height, bool trigger = false)
    {
        BoxCollider2D box = go.AddComponent<BoxCollider2D>();
        box.size = new Vector2(width, height);
        box.isTrigger = trigger;
        return box;
    }

    /// <summary>
    /// A 1×1 solid or trigger box tagged "Obstacle" whose Obstacle component carries the death
    /// cause. At y -2.5 the box spans -3 to -2 and sits on the floor top; at y -1.5 it spans -2 to
    /// -1.
    /// </summary>
    static GameObject Obstacle(string name, Transform parent, float x, float y, HeroDeath cause, bool trigger = false)
    {
        GameObject go = Make(name, parent, x, y);
        go.tag = "Obstacle";
        Box(go, 1, 1, trigger);
        go.AddComponent<Obstacle>().cause = cause;
        return go;
    }

    /// <summary>A section prefab: start and end markers, its ground, and what fill puts on it.</summary>
    static GameObject Section(string name, float width, Action<Transform> fill, bool connection = false)
    {
        GameObject go = Make(name);
        Section section = go.AddComponent<Section>();
        section.isConnection = connection;
        section.start = Make("Start", go.transform);
        section.end = Make("End", go.transform, width);
        // The ground strip is centred at width/2 with height 1 at y -3.5, so its top is at -3 like
        // the scene floor. For width 12 it spans x 0 to 12, matching Start at 0 and End at 12.
        Make("Ground", go.transform, width / 2, -3.5f).AddComponent<SpriteRenderer>().size = new Vector2(width, 1);
        // fill runs before MakePrefab, so the obstacles it adds become part of the prefab and come
        // back with every instance.
        fill(go.transform);
        Engine.MakePrefab(go);
        return go;
    }

    /// <summary>An exit section: its Exit trigger leaves the area, its Entrance enters the next.</summary>
    static GameObject Exit(string name)
    {
        // An 8-wide connection section. Both triggers are 1×4 boxes at y -2, so they span y -4 to
        // 0 and cover the whole hero; Exit sits at x 1 and Entrance at x 7.
        return Section(name, 8, s =>
        {
            Box(Make("Exit", s, 1, -2), 1, 4, true).gameObject.tag = "Exit";
            Box(Make("Entrance", s, 7, -2), 1, 4, true).gameObject.tag = "Entrance";
        }, true);
    }

    /// <summary>
    /// Makes three 20-wide tiles at x 0, 20 and 40, so one layer covers 60 units;
    /// numberRepeatingElements is set to the same 3.
    /// </summary>
    static ParallaxLayer Layer(string name, Transform parent, float rate, float y)
    {
        GameObject go = Make(name, parent, 0, y);
        ParallaxLayer layer = go.AddComponent<ParallaxLayer>();
        layer.rate = rate;
        layer.numberRepeatingElements = 3;
        for (int i = 0; i < 3; i++)
            Make(name + "Tile" + i, go.transform, i * 20).AddComponent<SpriteRenderer>().size = new Vector2(20, 4);
        return layer;
    }

    public static void Build()
    {
        // Logic first, so that every other script finds it from its Awake on.
        GameObject logicObject = Make("Logic");
        // The leaderboards, purchaser and achievements components share the Logic object, and
        // BuildMenus later reads logic.leaderboards and logic.purchaser.
        Logic logic = logicObject.AddComponent<Logic>();
        logicObject.AddComponent<AudioSource>();
        logic.leaderboards = logicObject.AddComponent<LeaderboardsManager>();
        logic.purchaser = logicObject.AddComponent<Purchaser>();
        logic.achievementsInfo = logicObject.AddComponent<AchievementsInfo>();
        // The three id arrays are built from one list, so index i names the same achievement in
        // each. For example, "score_30" becomes "android_score_30" and "ios_score_30".
        string[] ids = { "score_30", "score_50", "score_75", "score_100", "score_150" };
        logic.achievementsInfo.achievementsIds = ids;
        logic.achievementsInfo.androidIds = Array.ConvertAll(ids, id => "android_" + id);
        logic.achievementsInfo.iOSIds = Array.ConvertAll(ids, id => "ios_" + id);
        logic.dayNightCycle = Make("DayNightCycle").AddComponent<DayNightCycle>();
        logic.warningSign = Make("WarningSign");
        // The warning sign starts hidden.
        logic.warningSign.SetActive(false);

        GameObject sound = Make("SoundManager");
        SoundManager soundManager = sound.AddComponent<SoundManager>();
        // Music gets its own child source, separate from the click source.
        soundManager.music = Make("MusicSource", sound.transform).AddComponent<AudioSource>();
        GameObject click = Make("Click", sound.transform);
        click.AddComponent<AudioSource>();
        // The AudioSource is added before ButtonClicker because ButtonClicker's Awake reads the
        // AudioSource on its own object; in the other order it would store null.
        click.AddComponent<ButtonClicker>();

        // The hero stands on the floor, whose top is at y -3.
        GameObject heroObject = Make("Hero", null, 0, -2);
        heroObject.tag = "Player";
        heroObject.AddComponent<Animator>();
        // The sprite and box are both 1×2. Standing at y -2, the hero spans y -3 to -1.
        heroObject.AddComponent<SpriteRenderer>().size = new Vector2(1, 2);
        Box(heroObject, 1, 2);
        Hero hero = heroObject.AddComponent<Hero>();
        hero.jumpForce = 8;
        hero.speed = 6;
        hero.maxSpeed = 12;
        hero.speedIncrement = 0.2f;
        hero.animIncrement = 0.01f;
        // The feet, belly and head levels -3, -2.4 and -1.6 all lie within that standing span of
        // -3 to -1.
        hero.feetThreshold = -3;
        hero.bellyThreshold = -2.4f;
        hero.headThreshold = -1.6f;
        hero.deathSpeedThreshold = 1;
        string[] sounds = { "RunSound", "JumpSound", "SlideSound", "LandSound", "TrampolineSound", "HitSound" };
        // One child AudioSource per name, in the same order as the names array.
        hero.audioSources = Array.ConvertAll(sounds, s => Make(s, heroObject.transform).AddComponent<AudioSource>());
        logic.hero = hero;

        // The floor box is 40×1 at y -3.5, so it spans x -20 to 20 and its top is at y -3.
        GameObject floor = Make("Ground", null, 0, -3.5f);
        floor.tag = "Ground";
        // RestOn is given the floor's box collider.
        heroObject.AddComponent<Rigidbody2D>().RestOn(Box(floor, 40, 1));
        logic.floorCollider = floor;

        GameObject cameraObject = Make("Main Camera", null, 0, 0);
        // The camera is moved back to z -10 after Make has placed it at z 0.
        cameraObject.transform.localPosition = new Vector3(0, 0, -10);
        cameraObject.tag = "MainCamera";
        cameraObject.AddComponent<Camera>();
        FollowPlayer follow = cameraObject.AddComponent<FollowPlayer>();
        follow.target = heroObject.transform;
        // The camera follows the hero's transform with an x offset of 5.
        follow.offsetX = 5;

        InputController buttons = Make("ButtonInput").AddComponent<InputController>();
        SwipeInput swipe = Make("SwipeInput").AddComponent<SwipeInput>();
        // A swipe must pass 20 units; Program's swipe command moves the release 40 units, which is
        // enough.
        swipe.threshold = 20;
        // Logic gets both inputs, button input first and swipe second.
        logic.inputs = new InputController[] { buttons, swipe };

        // Scenery comes before menus, and both run after the Logic fields they read have been set.
        BuildScenery(logic, heroObject.transform);
        BuildMenus(logic);
    }

    static void BuildScenery(Logic logic, Transform hero)
    {
        GameObject scenery = Make("Scenery");
        // Hills use rate 0.8 at y 1; trees use rate 0.5 at y -1. Only the trees layer is kept, for
        // the forest.
        Layer("Hills", scenery.transform, 0.8f, 1);
        ParallaxLayer trees = Layer("Trees", scenery.transform, 0.5f, -1);

        ForegroundGenerator foreground = Make("ForegroundGenerator", scenery.transform).AddComponent<ForegroundGenerator>();
        foreground.timeInterval = 2;
        foreground.intervalRandomness = 0.5f;
        // pillars is an empty array, not null.
        foreground.pillars = new GameObject[0];
        foreground.trees = new[] { Tree("Tree") };
        foreground.nightTrees = new[] { Tree("NightTree") };

        // The park's exit prefab is named ExitToForest and the forest's is named ExitToPark.
        GameObject parkExit = Exit("ExitToForest");
        GameObject forestExit = Exit("ExitToPark");
        Area park = Make("Park").AddComponent<Area>();
        park.type = AreaType.AREA_FOOTBALL;
        park.sectionCount = 3;
        park.exitPrefab = parkExit;
        // All four park sections are 12 wide, with their obstacle at x 6, the middle of each.
        park.sectionPrefabs = new[]
        {
            Section("Boxes", 12, s => Obstacle("Box", s, 6, -2.5f, HeroDeath.DIE_BOX)),
            Section("Bars", 12, s => Obstacle("Bar", s, 6, -1.5f, HeroDeath.DIE_HEAD_OBSTACLE)),
            Section("Pies", 12, s =>
            {
                GameObject pie = Obstacle("Pie", s, 6, -1.5f, HeroDeath.DIE_PIE);
                pie.AddComponent<Animator>();
                pie.AddComponent<AudioSource>();
                pie.AddComponent<Pie>();
            }),
            Section("Cars", 12, s =>
            {
                // The car's trigger box is 6×2 centred at local x 8, so it spans local x 5 to 11.
                // Gravity scale 0 keeps it from falling.
                GameObject car = Make("RCCar", s, 8, -2.7f);
                Box(car, 6, 2, true);
                car.AddComponent<Rigidbody2D>().gravityScale = 0;
                car.AddComponent<AudioSource>();
                car.AddComponent<RCCar>().speed = -2;
                // The solid 1×1 body is a child at the car's origin, so it moves with the car.
                Obstacle("RCCarBody", car.transform, 0, 0, HeroDeath.DIE_RC_CAR);
            }),
        };

        Forest forest = Make("Forest").AddComponent<Forest>();
        forest.type = AreaType.AREA_FOREST;
        forest.sectionCount = 3;
        forest.exitPrefab = forestExit;
        // exitPrefab and exitForFootball both receive the same forest exit prefab.
        forest.exitForFootball = forestExit;
        forest.trees = trees;
        forest.foreground = foreground;
        forest.sectionPrefabs = new[]
        {
            Section("Pandas", 12, s =>
            {
                // The panda's box spans y -1.5 to -0.5. Its Rigidbody2D keeps the default gravity.
                GameObject panda = Obstacle("PogoPanda", s, 6, -1, HeroDeath.DIE_BELLY_OBSTACLE);
                panda.AddComponent<Rigidbody2D>();
                panda.AddComponent<Animator>();
                panda.AddComponent<AudioSource>();
                PogoPanda pogo = panda.AddComponent<PogoPanda>();
                pogo.force = 6;
                pogo.horizontalForce = 1;
                pogo.intervalMin = 1;
                pogo.intervalMax = 2;
            }),
            Section("Holes", 12, s => Obstacle("Hole", s, 6, -3.5f, HeroDeath.DIE_HOLE, true)),
            Section("MudPit", 12, s => Box(Make("Mud", s, 6, -2.8f), 3, 0.5f, true).gameObject.AddComponent<Mud>()),
            Section("Trampolines", 12, s => Box(Make("Trampoline", s, 6, -2.8f), 1, 0.5f, true).gameObject.AddComponent<Trampoline>().force = new Vector2(2, 12)),
        };

        GameObject generators = Make("Generators");
        logic.sectionGenerator = generators.AddComponent<SectionGenerator>();
        // Both generators share one Generators object and get separate arrays that hold the same
        // two areas in the same order.
        logic.sectionGenerator.areas = new Area[] { park, forest };
        TutorialSectionGenerator tutorial = generators.AddComponent<TutorialSectionGenerator>();
        tutorial.areas = new Area[] { park, forest };
        // The slide lesson comes before the jump lesson. They reuse the Bar and Box obstacles at
        // the same spots as the park's Bars and Boxes sections.
        tutorial.tutorialSections = new[]
        {
            Section("TutorialSlide", 12, s => Obstacle("Bar", s, 6, -1.5f, HeroDeath.DIE_HEAD_OBSTACLE)),
            Section("TutorialJump", 12, s => Obstacle("Box", s, 6, -2.5f, HeroDeath.DIE_BOX)),
        };
        logic.tutorialSectionGenerator = tutorial;
    }

    static GameObject Tree(string name)
    {
        // The 2×4 box at y -1 spans -3 to 1, so the tree stands on the floor top.
        GameObject tree = Make(name, null, 0, -1);
        Box(tree, 2, 4);
        tree.AddComponent<SpriteRenderer>().size = new Vector2(2, 4);
        Engine.MakePrefab(tree);
        return tree;
    }

    /// <summary>
    /// One prefab is passed to both LeaderboardMenu and EndMenu.
    /// </summary>
    static GameObject ScoreEntryPrefab()
    {
        GameObject go = Make("ScoreEntry");
        go.AddComponent<Image>();
        ScoreEntry entry = go.AddComponent<ScoreEntry>();
        entry.placeLabel = Label("Place", go.transform);
        entry.nameLabel = Label("Name", go.transform);
        entry.scoreLabel = Label("Score", go.transform);
        entry.avatar = Make("Avatar", go.transform).AddComponent<Image>();
        entry.ownColor = new Color(1, 0.9f, 0.5f, 1);
        Engine.MakePrefab(go);
        return go;
    }

    static void BuildMenus(Logic logic)
    {
        Transform canvas = Make("Canvas").transform;
        // MenuManager sits on the canvas, and each menu object is handed to one of its fields
        // after that menu is built.
        MenuManager menus = canvas.gameObject.AddComponent<MenuManager>();
        logic.menuManager = menus;
        GameObject scoreEntry = ScoreEntryPrefab();

        GameObject main = Menu("MainMenu", canvas);
        MainMenu mainMenu = main.AddComponent<MainMenu>();
        mainMenu.googlePlayServices = googlePlaySprite;
        mainMenu.gameCenter = gameCenterSprite;
        // The text label is a child of its button, not of the menu.
        mainMenu.playText = Label("PlayText", Press("Play", main.transform, mainMenu.PlayButtonClicked).transform);
        mainMenu.optionsText = Label("OptionsText", Press("Options", main.transform, mainMenu.OptionsButtonClicked).transform);
        mainMenu.briteTraText = Label("LeaderboardText", Press("Leaderboard", main.transform, mainMenu.BriteTraButtonClicked).transform, "Leaderboard");
        // This label has no button.
        mainMenu.moreDudeText = Label("MoreGamesText", main.transform);
        Button facebook = Press("Facebook", main.transform, mainMenu.FacebookButtonClicked);
        mainMenu.btnFacebook = facebook.gameObject;
        mainMenu.loginText = Label("LoginText", facebook.transform);
        mainMenu.gameServicesButton = Press("GameServices", main.transform, mainMenu.OnGameServiceClicked);
        // The remove-ads object is stored on MainMenu and also put into the purchaser's list
        // further down.
        mainMenu.btnRemoveAds = Press("RemoveAds", main.transform, mainMenu.BuyNoAds).gameObject;
        mainMenu.bestScoreLabel = Label("BestScoreLabel", main.transform, "Best");
        mainMenu.bestScoreText = Label("BestScoreText", main.transform);
        menus.MainMenu = main;

        GameObject options = Menu("OptionsMenu", canvas);
        OptionsMenu optionsMenu = options.AddComponent<OptionsMenu>();
        optionsMenu.onSymbol = onSymbol;
        optionsMenu.offSymbol = offSymbol;
        optionsMenu.optionsText = Label("OptionsTitle", options.transform);
        // The Back button is not stored anywhere; it only calls GoToMainMenu.
        Press("Back", options.transform, optionsMenu.GoToMainMenu);
        optionsMenu.soundSymbol = Press("Sound", options.transform, optionsMenu.ToggleSound).image;
        optionsMenu.musicSymbol = Press("Music", options.transform, optionsMenu.ToggleMusic).image;
        optionsMenu.loginText = Label("FacebookLabel", options.transform);
        optionsMenu.facebookButton = Press("Facebook", options.transform, optionsMenu.FacebookButton);
        optionsMenu.facebookButtonText = Label("FacebookText", optionsMenu.facebookButton.transform);
        optionsMenu.gameServicesButton = Press("GameServices", options.transform, optionsMenu.GameServiceButton);
        optionsMenu.gameServicesButtonText = Label("GameServicesText", optionsMenu.gameServicesButton.transform);
        optionsMenu.restorePurchasesButton = Press("RestorePurchases", options.transform, optionsMenu.RestorePurchases);
        optionsMenu.languageText = Label("LanguageText", options.transform);
        optionsMenu.languageNameText = Label("LanguageNameText", options.transform);
        Press("PreviousLanguage", options.transform, optionsMenu.PreviousLanguage);
        Press("NextLanguage", options.transform, optionsMenu.NextLanguage);
        menus.OptionsMenu = options;

        GameObject board = Menu("LeaderboardMenu", canvas);
        LeaderboardMenu leaderboardMenu = board.AddComponent<LeaderboardMenu>();
        leaderboardMenu.scoreEntryPanel = scoreEntry;
        leaderboardMenu.titleText = Label("LeaderboardTitle", board.transform, "Leaderboard");
        leaderboardMenu.notLoggedInTextObj = Make("NotLoggedIn", board.transform);
        // Here the Text is added directly to the stored NotLoggedIn object, while EndMenu stores
        // its label's GameObject and hides it.
        leaderboardMenu.notLoggedInText = leaderboardMenu.notLoggedInTextObj.AddComponent<Text>();
        leaderboardMenu.scrollLists = Make("ScoreList", board.transform);
        Press("Back", board.transform, leaderboardMenu.GoToMainMenu);
        menus.BriteTraMenu = board;

        GameObject end = Menu("EndMenu", canvas);
        EndMenu endMenu = end.AddComponent<EndMenu>();
        endMenu.scoreEntryPanel = scoreEntry;
        endMenu.scrollLists = Make("ScoreList", end.transform);
        endMenu.notLoggedInText = Label("NotLoggedIn", end.transform, "Not logged in").gameObject;
        endMenu.notLoggedInText.SetActive(false);
        endMenu.stamp = Make("Stamp", end.transform);
        endMenu.stamp.AddComponent<Animator>();
        endMenu.timeToShowStamp = 0.5f;
        endMenu.gameCenterSprite = gameCenterSprite;
        endMenu.googlePlaySprite = googlePlaySprite;
        // This button calls the leaderboards manager on Logic directly, not a method on EndMenu.
        endMenu.btnGameServices = Press("GameServices", end.transform, logic.leaderboards.ShowLeaderboards);
        endMenu.btnRemoveAds = Press("RemoveAds", end.transform, endMenu.BuyNoAds).gameObject;
        Press("Restart", end.transform, logic.Restart);
        Press("Home", end.transform, logic.Reload);
        // The end score texts are held by MenuManager, not by EndMenu.
        menus.scoreText = Label("EndScoreText", end.transform);
        menus.bestScoreText = Label("EndBestScoreText", end.transform);
        menus.EndMenu = end;
        // The purchaser gets the remove-ads objects from both the main menu and the end menu.
        logic.purchaser.removeAdsButtons = new[] { mainMenu.btnRemoveAds, endMenu.btnRemoveAds };

        GameObject hud = Menu("HudMenu", canvas);
        logic.scoreText = Label("ScoreText", hud.transform, "0");
        logic.speedText = Label("SpeedText", hud.transform);
        logic.bestScoreText = Label("HudBestScoreText", hud.transform);
        // The Jump and Slide buttons call Logic, which keeps their GameObjects.
        logic.jumpButton = Press("Jump", hud.transform, logic.Jump).gameObject;
        logic.slideButton = Press("Slide", hud.transform, logic.Slide).gameObject;
        Press("Pause", hud.transform, logic.ShowPauseMenu);
        GameObject scoreAnim = Make("ScoreAnim", hud.transform);
        scoreAnim.AddComponent<Animator>();
        logic.hud = scoreAnim.AddComponent<Hud>();
        // The Hud component and its Text share the ScoreAnim object, which also has the Animator.
        logic.hud.scoreAnimText = scoreAnim.AddComponent<Text>();
        menus.HudMenu = hud;

        GameObject pause = Menu("PauseMenu", canvas);
        PauseMenu pauseMenu = pause.AddComponent<PauseMenu>();
        pauseMenu.onSymbol = onSymbol;
        pauseMenu.offSymbol = offSymbol;
        pauseMenu.pausedText = Label("PausedText", pause.transform);
        // Resume calls logic.LeavePauseMenu, while the sound and music toggles stay on PauseMenu.
        pauseMenu.playText = Label("ResumeText", Press("Resume", pause.transform, logic.LeavePauseMenu).transform);
        pauseMenu.soundSymbol = Press("Sound", pause.transform, pauseMenu.ToggleSound).image;
        pauseMenu.musicSymbol = Press("Music", pause.transform, pauseMenu.ToggleMusic).image;
        menus.pauseScoreText = Label("PauseScoreText", pause.transform);
        menus.PauseMenu = pause;

        // Both tutorials cover the HUD, so each holds its own button for the move it teaches.
        GameObject slideTutorial = Menu("TutorialSlideMenu", canvas);
        Label("TutorialText", slideTutorial.transform, "Slide under the bar!");
        // This button has the same name as the HUD's Slide button; Program.Find takes the first
        // active object with an enabled Button of that name.
        Press("Slide", slideTutorial.transform, logic.Slide);
        menus.TutorialSlideMenu = slideTutorial;
        GameObject jumpTutorial = Menu("TutorialJumpMenu", canvas);
        Label("TutorialText", jumpTutorial.transform, "Jump over the box!");
        Press("Jump", jumpTutorial.transform, logic.Jump);
        menus.TutorialJumpMenu = jumpTutorial;
    }
}
