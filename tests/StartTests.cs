/*
 * A launch with a stored best score of 42 is expected to open the main menu showing it, with no
 * HUD.
 */
using UnityEngine;
using Xunit;

public class StartTests : GameTest
{
    [Fact]
    public void StartsOnTheMainMenuWithTheStoredBestScore()
    {
        EncryptedPlayerPrefs.SetInt(GameConstants.BEST_SCORE_KEY, 42);
        Launch();
        Do("wait 1");
        Assert.Equal("Play", Text("PlayText"));
        Assert.Equal("42", Text("BestScoreText"));
        Assert.False(Active("HudMenu"));
    }
}
