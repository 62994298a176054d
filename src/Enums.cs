/// <summary>
/// Shared named constants: menu screens, hero motion states, the causes of death that obstacles
/// carry, generation modes, area kinds, and localized text tags.
/// </summary>
public enum MenuState
{
    MENU_MAIN_MENU,
    MENU_OPTIONS,
    MENU_BRITETRA,
    MENU_GAME,
    MENU_END_GAME,
    MENU_PAUSE_GAME,
    MENU_TUTORIAL_SLIDE_GAME,
    MENU_TUTORIAL_JUMP_GAME,
    /// <summary>
    /// COUNT comes after the eight menu states, so its value, 8, equals their number.
    /// </summary>
    COUNT
}

public enum HeroState
{
    HERO_IDLE,
    HERO_RUN,
    HERO_SLIDE,
    HERO_JUMP,
    HERO_HIGH_JUMP,
    HERO_FALL,
    HERO_HIGH_FALL,
    HERO_LAND,
    HERO_DIE
}

public enum HeroDeath
{
    DIE_HEAD_OBSTACLE,
    DIE_BELLY_OBSTACLE,
    DIE_BALL_POOL,
    DIE_MUD,
    DIE_BALLOON,
    DIE_PIE,
    DIE_BASKETBALL,
    DIE_SOCCER,
    DIE_FOOTBALL,
    DIE_PLAYER,
    DIE_LOG,
    DIE_BOWLING,
    DIE_DRONE,
    DIE_BOX,
    DIE_SLIDE,
    DIE_RC_CAR,
    DIE_HOLE
}

public enum GenerationMode
{
    MODE_BUILDING,
    MODE_FOREST
}

public enum AreaType
{
    AREA_FOREST,
    AREA_FOOTBALL
}

/// <summary>
/// Texts that LanguageManager holds in every language, in the order of its tables.
/// </summary>
public enum ETEXT_TAG
{
    SCORE,
    BEST_SCORE,
    LOGIN,
    LOGOUT,
    PLAY,
    OPTIONS,
    MORE_BRITETRA,
    LANGUAGE,
    PAUSE,
    LOGIN_TO_COMPARE
}
