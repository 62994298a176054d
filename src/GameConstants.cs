/// <summary>
/// Keys of the values that the game keeps in PlayerPrefs.
/// </summary>
public static class GameConstants
{
    public const string BEST_SCORE_KEY = "BestScore";
    public const string SHOWED_INTERSTITIAL = "ShowedInterstitial";
    public const string RESTART_GAME = "RestartGame";
    public const string SHOWED_TUTORIAL = "ShowedTutorial";
    public const string DAY_CYCLE_KEY = "DayCycle";
    public const string REMOVE_ADS = "RemoveAds";
    public const string FACEBOOK_ID = "FacebookId";
}
