/*
 * Checks what a death brings: the end menu with score, best and the new-best stamp; deaths from a
 * too-slow landing and from each obstacle type; achievements reported on death; the Restart and
 * Home paths; and the end menu's score list with and without a Facebook login.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class DeathTests : GameTest
{
    [Fact]
    public void DeathShowsTheEndMenuWithScoreBestAndTheNewBestStamp()
    {
        PlayNormalRun();
        // The jump and landing before the hit score 1, which is also the new best, so the stamp is
        // expected.
        Do("click Jump", "wait 1", "touch Ground");
        Lay("Boxes");
        Do("touch Box");
        Assert.True(Logic.hero.IsDead());
        Assert.True(Active("EndMenu"));
        Assert.Equal("Score:1", Text("EndScoreText"));
        Assert.Equal("Best:1", Text("EndBestScoreText"));
        // The stamp animation only starts after a short wait, hence the 0.6 seconds.
        Do("wait 0.6");
        Assert.Equal("NewStampShow", Animation("Stamp"));
    }

    [Fact]
    public void LandingTooSlowEndsTheRunUnlessInGodMode()
    {
        PlayNormalRun();
        Do("click Jump", "wait 0.1");
        Rigidbody2D body = Logic.hero.GetComponent<Rigidbody2D>();
        // Zeroing the horizontal speed makes the landing too slow; with GodMode on, that landing
        // must not kill the hero.
        body.velocity = new Vector2(0, body.velocity.y);
        Do("option GodMode true", "touch Ground");
        Assert.False(Logic.hero.IsDead());

        Do("option GodMode false", "touch Ground");
        Assert.True(Active("EndMenu"));
        Assert.Equal("Cody_Hit", Animation("Hero"));
    }

    [Fact]
    public void NoStampWhenTheRunDidNotSetTheBest()
    {
        // A stored best of 5 is above this run's score, so the best stays 5 and no stamp plays.
        EncryptedPlayerPrefs.SetInt(GameConstants.BEST_SCORE_KEY, 5);
        PlayNormalRun();
        Lay("Boxes");
        Do("touch Box", "wait 1");
        Assert.Equal("Best:5", Text("EndBestScoreText"));
        Assert.Null(Animation("Stamp"));
    }

    [Fact]
    public void TheHitAnimationFollowsTheCauseOrTheContactHeight()
    {
        PlayNormalRun();
        Lay("Bars");
        Do("touch Bar");
        Assert.Equal("Cody_Hit", Animation("Hero"));

        // Reset between cases so that each obstacle kind is met in a fresh scene.
        Engine.Reset();
        PlayNormalRun();
        // Setting the first pie's local position to y = -3 makes the contact low, which should
        // pick the feet hit animation.
        Lay("Pies").GetComponentsInChildren<Pie>()[0].transform.localPosition = new Vector3(6, -3, 0);
        Do("touch Pie");
        Assert.Equal("Cody_Hit_Feet", Animation("Hero"));

        Engine.Reset();
        PlayNormalRun();
        Lay("Holes");
        Do("touch Hole", "wait 0.5");
        Assert.Equal("Cody_Fall", Animation("Hero"));
        Assert.False(Logic.hero.GetComponent<Collider2D>().enabled);
        Assert.True(Logic.hero.transform.position.y < -3);
    }

    [Fact]
    public void AchievementsAreReportedForEveryThresholdReached()
    {
        PlayNormalRun();
        // Fifty points cross the 30 and 50 thresholds but not 75, so exactly those two are
        // reported.
        for (int i = 0; i < 50; i++) Logic.IncrementScore();
        Lay("Boxes");
        Do("touch Box");
        string printed = output.ToString();
        Assert.Contains("ReportProgress android_score_30 100", printed);
        Assert.Contains("ReportProgress android_score_50 100", printed);
        Assert.DoesNotContain("score_75", printed);
    }

    [Fact]
    public void RestartGoesStraightIntoARunAndHomeReturnsToTheMainMenuKeepingTheDayCycle()
    {
        PlayNormalRun();
        Lay("Boxes");
        // The ratio is set before the restart; the ranges allow for the small advance made by the
        // frames that pass afterwards.
        Do("touch Box", "option DayNightRatio 0.7", "click Restart", "wait 0.1");
        Assert.False(Engine.ActiveObjects.First(g => g.name == "BestScoreText").GetComponent<Text>().enabled);
        Do("wait 1");
        Assert.True(Active("HudMenu"));
        Assert.False(Active("MainMenu"));
        Assert.Equal("Cody_Run", Animation("Hero"));
        Assert.InRange(Logic.dayNightCycle.ratio, 0.7f, 0.72f);

        Lay("Boxes");
        Do("touch Box", "click Home", "wait 1");
        Assert.True(Active("MainMenu"));
        Assert.False(Active("HudMenu"));
        Assert.Equal("0", Text("BestScoreText"));
        Assert.InRange(Logic.dayNightCycle.ratio, 0.7f, 0.73f);
    }

    [Fact]
    public void TheEndMenuListsThePlayersScoresInRankOrderWhenLoggedIn()
    {
        // Ana's 5 ranks above the player's 1, so she is expected first in the list.
        File.WriteAllText("facebook-scores.txt", "Ana\t5\n");
        PlayNormalRun("click Facebook");
        Do("click Jump", "wait 1", "touch Ground");
        Lay("Boxes");
        Do("touch Box", "wait 1.1");
        Assert.False(Active("NotLoggedIn"));
        ScoreEntry[] rows = Engine.ActiveObjects.Select(g => g.GetComponent<ScoreEntry>()).Where(e => e != null).ToArray();
        Assert.Equal(new[] { "1 Ana 5", "2 Player 1" }, rows.Select(r => r.placeLabel.text + " " + r.nameLabel.text + " " + r.scoreLabel.text));
    }

    [Fact]
    public void TheEndMenuSaysNotLoggedInWithoutFacebook()
    {
        PlayNormalRun();
        Lay("Boxes");
        Do("touch Box", "wait 1.1");
        Assert.True(Active("NotLoggedIn"));
        // Without a login, no score request is made.
        Assert.DoesNotContain("/me/scores", output.ToString());
    }
}
