/*
 * Tests drive the menus by named clicks and waits, then read results back from the active objects
 * as icon sprite names, label texts and animator states. Several call Engine.Reset and Launch
 * again without clearing preferences. This checks that options, language and login survive a
 * restart, because the GameTest constructor clears stored state only once per test.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : GameTest
{
    /// <summary>
    /// Takes the first active object of that name, so it throws when no such button is active.
    /// </summary>
    static string Icon(string button)
    {
        return Engine.ActiveObjects.First(g => g.name == button).GetComponent<Image>().sprite.name;
    }

    [Fact]
    public void OptionsSwitchSoundMusicAndLanguageAndTheyOutliveARestart()
    {
        Launch();
        Do("click Options", "click Sound", "click Music", "click NextLanguage");
        Assert.Equal("off", Icon("Sound"));
        Assert.Equal("off", Icon("Music"));
        Assert.False(SoundManager.GetInstance().music.isPlaying);
        Assert.Equal("Opções", Text("OptionsTitle"));
        Assert.Equal("Português", Text("LanguageNameText"));
        // PlayText is read only after 0.6 s on the main menu, and by then it is expected in
        // Portuguese.
        Do("click Back", "wait 0.6");
        Assert.Equal("Jogar", Text("PlayText"));

        // PlayerPrefs are kept here, so the second launch reads the sound, music and language
        // stored by the first.
        Engine.Reset();
        Launch();
        Assert.False(SoundManager.GetInstance().soundEnabled);
        Assert.False(SoundManager.GetInstance().music.isPlaying);
        Do("click Options");
        Assert.Equal("off", Icon("Sound"));
        Assert.Equal("Idioma", Text("LanguageText"));
    }

    [Fact]
    public void LanguagesWrapAroundBothWays()
    {
        Launch();
        // Going back from English lands on Português, and going forward from there returns to
        // English.
        Do("click Options", "click PreviousLanguage");
        Assert.Equal("Português", Text("LanguageNameText"));
        Do("click NextLanguage");
        Assert.Equal("English", Text("LanguageNameText"));
    }

    [Fact]
    public void FacebookAndGameServicesFromTheMainMenuAndOptions()
    {
        Launch();
        // Logging in from the main menu is expected to hide the Facebook button and store "Player"
        // as the Facebook id.
        Do("click GameServices", "click Facebook");
        Assert.Contains("[Social] ShowLeaderboardUI", output.ToString());
        Assert.False(Active("Facebook"));
        Assert.Equal("Player", EncryptedPlayerPrefs.GetString(GameConstants.FACEBOOK_ID));

        Do("click Options", "wait 0.6");
        // Inside Options the Facebook button toggles between Logout and Login on each click.
        Assert.Equal("Logout", Text("FacebookText"));
        Do("click Facebook");
        Assert.Equal("Login", Text("FacebookText"));
        Do("click Facebook");
        Assert.Equal("Logout", Text("FacebookText"));
        Do("click GameServices");
        // The captured console output shows that GameServices in Options signs out rather than
        // opening the leaderboard.
        Assert.Contains("[PlayGames] sign out", output.ToString());
    }

    [Fact]
    public void PauseShowsTheScoreAndItsTogglesAndInputResumesThreeSecondsAfterPlay()
    {
        PlayNormalRun();
        // The slide has 0.8 s to play out, so it has scored 1 before the pause.
        Do("click Slide", "wait 0.8", "click Pause");
        Assert.Equal("Score:1", Text("PauseScoreText"));
        Do("click Sound");
        Assert.Equal("off", Icon("Sound"));
        Assert.False(SoundManager.GetInstance().soundEnabled);

        // A Jump right after Resume is expected to be ignored. Only once 3 s have passed does Jump
        // take effect.
        Do("click Resume", "click Jump", "wait 0.1");
        Assert.True(Active("HudMenu"));
        Assert.Equal("Cody_Run", Animation("Hero"));
        Do("wait 3", "click Jump");
        Assert.Equal("Cody_Jump", Animation("Hero"));
    }

    [Fact]
    public void APauseDuringTheResumeDelayShowsThePauseMenuAgainAndStaysPaused()
    {
        PlayNormalRun();
        // The "pause" command during the resume delay is expected to cancel the pending resume:
        // 3.5 s later the game is still paused and Jump is hidden.
        Do("pause", "click Resume", "pause", "wait 3.5");
        Assert.Equal("PauseMenuShow", Animation("PauseMenu"));
        Assert.True(Logic.isPaused);
        Assert.False(Active("Jump"));

        Do("click Resume", "wait 3.1", "click Jump");
        Assert.Equal("Cody_Jump", Animation("Hero"));
    }

    [Fact]
    public void TheLeaderboardAsksToLogInThenListsScoresWithTheOwnRowTinted()
    {
        Launch();
        Do("click Leaderboard");
        Assert.Equal("Login to compare scores with your friends", Text("NotLoggedIn"));

        // The constructor deletes this file, so scores exist only from here on. Each line holds a
        // name, a tab and a score.
        File.WriteAllText("facebook-scores.txt", "Ana\t9\nPlayer\t3\n");
        Do("click Back", "wait 0.1", "click Facebook", "click Leaderboard");
        Assert.False(Active("NotLoggedIn"));
        // Rows are taken in ActiveObjects order, and the assertion expects that order to match the
        // ranking.
        ScoreEntry[] rows = Engine.ActiveObjects.Select(g => g.GetComponent<ScoreEntry>()).Where(e => e != null).ToArray();
        Assert.Equal(new[] { "1 Ana 9", "2 Player 3" }, rows.Select(r => r.placeLabel.text + " " + r.nameLabel.text + " " + r.scoreLabel.text));
        Assert.Equal(Color.white, rows[0].GetComponent<Image>().color);
        // Only the row of the logged-in "Player" takes ownColor. Other rows stay white.
        Assert.Equal(rows[1].ownColor, rows[1].GetComponent<Image>().color);
        Assert.Equal("/Ana/picture?g&width=128&height=128", rows[0].avatar.sprite.name);

        Do("click Back", "wait 0.1");
        Assert.True(Active("MainMenu"));
        Assert.False(Active("LeaderboardMenu"));
    }
}
