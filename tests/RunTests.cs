/*
 * Tests play runs from the main menu: scoring by landing and sliding, the one-time tutorial, input
 * that is ignored, speed growth and camera follow, and the section generator moving from the park
 * into the forest. Hero state is read from animator state names and Rigidbody2D velocity, and game
 * time advances only through "wait" commands.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class RunTests : GameTest
{
    /// <summary>
    /// The hero is fetched on every access, so the property still points at the current hero after
    /// Engine.Reset.
    /// </summary>
    static Rigidbody2D Body { get { return Logic.hero.GetComponent<Rigidbody2D>(); } }

    [Fact]
    public void AJumpAndALandingScoreAndTheBestScoreOutlivesARestart()
    {
        PlayNormalRun();
        // A jump followed by touching Ground is expected to score one point and play Cody_Land.
        Do("click Jump", "wait 1", "touch Ground");
        Assert.Equal("1", Text("ScoreText"));
        Assert.Equal("Cody_Land", Animation("Hero"));

        Engine.Reset();
        Launch();
        Assert.Equal("1", Text("BestScoreText"));
    }

    [Fact]
    public void TheTutorialTeachesTheSlideThenTheJumpOnlyOnce()
    {
        // No SHOWED_TUTORIAL flag is set, so Play is expected to open the slide tutorial first.
        Launch();
        Do("click Play");
        Assert.True(Active("TutorialSlideMenu"));
        Do("click Slide", "wait 0.6");
        Assert.False(Active("TutorialSlideMenu"));
        Assert.True(Active("HudMenu"));

        // The wait reads timeBetweenTutorials from Logic, so the test follows that field whatever
        // its value.
        Do("wait " + Logic.timeBetweenTutorials);
        Assert.True(Active("TutorialJumpMenu"));
        Do("click Jump", "wait 0.6");
        Assert.False(Active("TutorialJumpMenu"));
        Assert.Equal("Cody_Run", Animation("Hero"));

        // The second launch keeps preferences, so finishing both tutorials must have stored that
        // they were shown.
        Engine.Reset();
        Launch();
        Do("click Play", "wait 0.6");
        Assert.False(Active("TutorialSlideMenu"));
        Assert.Equal("Cody_Run", Animation("Hero"));
    }

    [Fact]
    public void TheSlideTutorialClosesByItselfAfterItsDuration()
    {
        Launch();
        // Nothing is clicked, so only tutorialDuration plus the 0.6 s menu wait can close the
        // slide tutorial.
        Do("click Play", "wait " + (Logic.tutorialDuration + 0.6f));
        Assert.False(Active("TutorialSlideMenu"));
        Assert.True(Active("HudMenu"));
    }

    [Fact]
    public void JumpAndSlideAreIgnoredOnMenusWhilePausedAndInTheAir()
    {
        EncryptedPlayerPrefs.SetInt(GameConstants.SHOWED_TUTORIAL, 1);
        Launch();
        // Jump and Slide are called directly on Logic while on the main menu, and the hero is
        // expected to stay in Cody_Idle.
        Logic.Jump();
        Logic.Slide();
        Do("wait 0.1");
        Assert.Equal("Cody_Idle", Animation("Hero"));

        Do("click Play", "click Pause");
        Logic.Jump();
        // The Jump while paused is ignored, and so is the Slide 1 s after Resume, inside the 3 s
        // resume delay.
        Do("click Resume", "wait 1");
        Logic.Slide();
        Do("wait 0.1");
        Assert.Equal("Cody_Run", Animation("Hero"));

        // The 2 s wait brings the time since Resume past 3 s. A second Jump while rising is
        // expected to add no lift, so velocity only drops.
        Do("wait 2", "click Jump", "wait 0.1");
        float rising = Body.velocity.y;
        Do("click Jump", "wait 0.1");
        Assert.Equal("Cody_Jump", Animation("Hero"));
        Assert.True(Body.velocity.y < rising);
    }

    [Fact]
    public void ASlideThatPlaysOutScores()
    {
        PlayNormalRun();
        // The slide scores only once it has played out: 0 at 0.3 s, 1 at 0.8 s.
        Do("click Slide", "wait 0.3");
        Assert.Equal("0", Text("ScoreText"));
        Do("wait 0.5");
        Assert.Equal("1", Text("ScoreText"));
        Assert.Equal("Cody_Run", Animation("Hero"));
    }

    [Fact]
    public void SpeedGrowsBySpeedIncrementUpToMaxSpeedAndTheCameraFollows()
    {
        PlayNormalRun();
        Hero hero = Logic.hero;
        Do("wait 1");
        // The 10% band shows speed rising by speedIncrement per second. The camera is expected 4
        // to 5.5 units ahead of the hero.
        Assert.InRange(hero.GetSpeed(), hero.speed + hero.speedIncrement * 0.9f, hero.speed + hero.speedIncrement * 1.1f);
        Assert.InRange(Camera.main.transform.position.x - hero.transform.position.x, 4, 5.5f);

        // With speed 10, maxSpeed 20 and increment 2 this waits 5 s. Together with the first
        // second, the speed should then sit exactly at maxSpeed, capped.
        Do("wait " + (hero.maxSpeed - hero.speed) / hero.speedIncrement);
        Assert.Equal(hero.maxSpeed, hero.GetSpeed());
    }

    [Fact]
    public void SectionsComeEndToEndThenTheExitLeadsIntoTheForest()
    {
        PlayNormalRun();
        Area park = Logic.sectionGenerator.GetActiveArea();
        Do("wait 2");
        Section[] sections = Object.FindObjectsOfType(typeof(Section)) as Section[];
        Section first = sections.OrderBy(s => s.start.transform.position.x).First();
        Section second = sections.OrderBy(s => s.start.transform.position.x).ElementAt(1);
        // Sections are ordered by their start x, and the first one's end must equal the second
        // one's start to 3 decimals.
        Assert.Equal(first.GetEndPos(), second.start.transform.position.x, 3);

        var seen = new System.Collections.Generic.HashSet<Section>(sections);
        // This loop has no time bound. It collects every section seen until the Exit appears, and
        // the non-connection ones must number park.sectionCount.
        while (!Active("Exit"))
        {
            Do("wait 0.5");
            seen.UnionWith(Object.FindObjectsOfType(typeof(Section)) as Section[]);
        }
        Assert.True(park.isStopped);
        Assert.Equal(park.sectionCount, seen.Count(s => !s.isConnection));

        Do("wait 3");
        // A destroyed Unity object compares false, so the first section is expected gone 3 s
        // later.
        Assert.False(first);
        Do("touch Exit", "touch Entrance");
        Forest forest = Assert.IsType<Forest>(Logic.sectionGenerator.GetActiveArea());
        Assert.Equal(GenerationMode.MODE_FOREST, forest.foreground.generationMode);

        while (!forest.isStopped) Do("wait 0.5");
        Assert.False(forest.trees.isScrolling);
    }
}
