/*
 * Each test drives the debug options with "option Name value" commands, then checks that each
 * option takes effect on input, stored preferences, the hero or the day/night cycle. Every test
 * starts from the cleared state that the GameTest constructor prepares.
 */
using UnityEngine;
using Xunit;

public class DebugOptionsTests : GameTest
{
    [Fact]
    public void InputModeSwitchesToTheSwipeWhoseThresholdTheOptionSets()
    {
        PlayNormalRun();
        Do("swipe up");
        Assert.Equal("Cody_Run", Animation("Hero"));

        // At threshold 50 the same swipe up is expected to leave the hero running. Lowering the
        // threshold to 20 lets a swipe down start a slide.
        Do("option InputMode 1", "option InputThreshold 50", "swipe up");
        Assert.Equal(1, SROptions.Current.InputMode);
        Assert.Equal("Cody_Run", Animation("Hero"));
        Do("option InputThreshold 20", "swipe down");
        Assert.Equal("Cody_Slide", Animation("Hero"));
        // ASlideThatPlaysOutScores shows the hero back in Cody_Run 0.8 s after a slide, so only
        // then is the swipe up expected to jump.
        Do("wait 0.8", "swipe up");
        Assert.Equal("Cody_Jump", Animation("Hero"));

        // Value 5 is expected to leave InputMode at 1, with both inputs disabled while ActiveInput
        // still returns inputs[1].
        Do("option InputMode 5");
        Assert.False(Logic.inputs[0].enabled || Logic.inputs[1].enabled);
        Assert.Same(Logic.inputs[1], Logic.ActiveInput());
        Assert.Equal(1, SROptions.Current.InputMode);
    }

    [Fact]
    public void ClearTutorialShowsTheTutorialAgainAndClearPlayerPrefsWipesEverything()
    {
        EncryptedPlayerPrefs.SetInt(GameConstants.BEST_SCORE_KEY, 7);
        EncryptedPlayerPrefs.SetInt(GameConstants.SHOWED_TUTORIAL, 1);
        Launch();
        // ClearTutorial is expected to reset only the tutorial flag, so Play opens the slide
        // tutorial again while the best score of 7 survives.
        Do("option ClearTutorial", "click Play");
        Assert.True(Active("TutorialSlideMenu"));
        Assert.Equal(7, EncryptedPlayerPrefs.GetInt(GameConstants.BEST_SCORE_KEY));

        Do("option ClearPlayerPrefs");
        Assert.False(PlayerPrefs.HasKey(GameConstants.BEST_SCORE_KEY));
    }

    [Fact]
    public void GodModeJumpForceAndDayNightRatioActOnTheRun()
    {
        PlayNormalRun();
        Do("option GodMode true");
        Lay("Boxes");
        Do("touch Box", "wait 0.1");
        Assert.False(Logic.hero.IsDead());

        Do("option JumpForce 16", "click Jump", "wait 0.02");
        // Gravity has already taken a little off the jump 0.02 s in, hence a range of 15 to 16
        // rather than exactly 16.
        Assert.InRange(Logic.hero.GetComponent<Rigidbody2D>().velocity.y, 15, 16);

        Do("option DayNightRatio 0.75");
        Assert.Equal(0.75f, Logic.dayNightCycle.ratio, 2);
        Assert.True(Logic.dayNightCycle.IsNight());

        // A second "GodMode true" is expected to turn god mode off, so the option toggles rather
        // than sets.
        Do("option GodMode true");
        Assert.False(Logic.hero.godMode);
    }
}
