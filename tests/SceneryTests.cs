/*
 * Tests cover parallax layers, the forest foreground generator, the day/night cycle and the
 * hazards. Find and Until are the shared helpers. Until steps frames at 60 per second until a
 * condition holds or a game-time limit passes, then asserts the condition, so a timeout fails the
 * test.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class SceneryTests : GameTest
{
    static T Find<T>(string name)
    {
        return Engine.ActiveObjects.First(g => g.name == name).GetComponent<T>();
    }

    /// <summary>Runs frames until the condition holds, at most for the given game time.</summary>
    static void Until(Func<bool> condition, float seconds = 10)
    {
        // The limit is measured in game time from Time.time. If the condition already holds, no
        // frame runs.
        float end = Time.time + seconds;
        while (!condition() && Time.time < end) Engine.Frame(1f / 60f);
        Assert.True(condition());
    }

    [Fact]
    public void AParallaxLayerMovesAtItsRateAndWrapsATileOnceSeenAndGone()
    {
        PlayNormalRun();
        ParallaxLayer hills = Find<ParallaxLayer>("Hills");
        Transform first = hills.transform.GetChild(0);
        float layerX = hills.transform.position.x, cameraX = Camera.main.transform.position.x;
        Do("wait 1");
        // The layer should trail the camera's travel scaled by rate. For example, a camera move of
        // 10 with rate 0.5 puts the layer 5 back, within 0.15.
        float expected = layerX - (Camera.main.transform.position.x - cameraX) * hills.rate;
        Assert.InRange(hills.transform.position.x, expected - 0.15f, expected + 0.15f);

        Until(() => first.localPosition.x > 0);
        // A wrapped tile jumps ahead by the whole strip: with 3 repeating elements, 3 × 20 = 60.
        Assert.Equal(hills.numberRepeatingElements * 20, first.localPosition.x, 3);

        // A tile whose colliders are all on its own children.
        ParallaxLayer rocks = new GameObject("Rocks").AddComponent<ParallaxLayer>();
        // Two tiles 20 wide give the width of 40 here. The colliders sit on each tile's child, and
        // the first tile must still wrap ahead of the camera.
        rocks.customWidth = 40;
        for (int i = 0; i < 2; i++)
        {
            var tile = new GameObject("RockTile" + i);
            tile.transform.SetParent(rocks.transform, false);
            tile.transform.localPosition = new Vector3(Camera.main.transform.position.x + i * 20, 0, 0);
            var rock = new GameObject("Rock");
            rock.transform.SetParent(tile.transform, false);
            rock.AddComponent<BoxCollider2D>().size = new Vector2(20, 4);
        }
        Until(() => rocks.transform.GetChild(0).position.x > Camera.main.transform.position.x + 20);
    }

    [Fact]
    public void AStopPointHaltsTheWrapAndHidesWhatLiesBeyondUntilReset()
    {
        PlayNormalRun();
        ParallaxLayer hills = Find<ParallaxLayer>("Hills");
        Transform first = hills.transform.GetChild(0);
        hills.shouldHideWhenStopped = true;
        // With the hide flag set, stopping at x 30 is expected to leave the first tile unwrapped
        // at 0 and the third tile inactive.
        hills.StopAtX(30);
        Until(() => !hills.isScrolling);
        Do("wait 0.1");
        Assert.Equal(0, first.localPosition.x);
        Assert.False(hills.transform.GetChild(2).gameObject.activeSelf);

        hills.resetPosX = 5;
        // Reset is expected to restart scrolling, put the layer at resetPosX, lay the tiles back
        // at 0, 20 and 40, and show the third again.
        hills.Reset();
        Assert.True(hills.isScrolling);
        Assert.Equal(5, hills.transform.localPosition.x);
        Assert.Equal(new[] { 0f, 20f, 40f }, Enumerable.Range(0, 3).Select(i => hills.transform.GetChild(i).localPosition.x));
        Assert.True(hills.transform.GetChild(2).gameObject.activeSelf);
    }

    [Fact]
    public void TheForestForegroundSpawnsTreesOffTheRightEdgeAndRemovesThemPastTheLeft()
    {
        PlayNormalRun();
        ForegroundGenerator foreground = Find<ForegroundGenerator>("ForegroundGenerator");
        Do("wait 3");
        // In the park no Tree clones are expected, even after 3 s.
        Assert.False(Active("Tree(Clone)"));

        foreground.SwitchToForest();
        Until(() => Active("Tree(Clone)"));
        float firstAt = Time.time;
        GameObject tree = Engine.ActiveObjects.First(g => g.name == "Tree(Clone)");
        Assert.True(tree.transform.position.x > CameraUtils.OrthographicBounds().max.x);

        Logic.dayNightCycle.OnSliderChanged(0.6f);
        Until(() => Active("NightTree(Clone)"));
        // Slider 0.6 switches spawns to the night variant. The gap must fall within timeInterval ±
        // intervalRandomness, with 0.02 of slack to cover one frame of about 0.0167 s.
        Assert.InRange(Time.time - firstAt, foreground.timeInterval - foreground.intervalRandomness, foreground.timeInterval + foreground.intervalRandomness + 0.02f);

        float right = 0;
        // The tree's last x plus 2 is recorded each frame until the tree is destroyed, and that
        // point must already lie left of the view.
        Until(() =>
        {
            if (tree) right = tree.transform.position.x + 2;
            return !tree;
        });
        Assert.True(CameraInfo.IsXToTheLeft(right));
    }

    [Fact]
    public void TheDayNightCycleAdvancesWrapsAndTurnsToNight()
    {
        Launch();
        DayNightCycle cycle = Logic.dayNightCycle;
        cycle.OnSliderChanged(0.49f);
        Assert.False(cycle.IsNight());
        // 2% of the cycle moves time from 0.49 to 0.51, so night begins between the two.
        Do("wait " + cycle.cycleDuration * 0.02f);
        Assert.True(cycle.IsNight());
        cycle.OnSliderChanged(0.995f);
        // 0.995 plus 0.01 wraps to about 0.005, which is back in daytime.
        Do("wait " + cycle.cycleDuration * 0.01f);
        Assert.InRange(cycle.GetNormalizedTime(), 0, 0.01f);
        Assert.False(cycle.IsNight());
    }

    [Fact]
    public void HazardsStartFromAContact()
    {
        PlayNormalRun();
        RCCar car = Lay("Cars").GetComponentsInChildren<RCCar>()[0];
        AudioSource engine = car.GetComponent<AudioSource>();
        float carX = car.transform.position.x;
        // Touching the car is expected to start its engine and send it left. Once the hero is 1
        // unit past the car, its volume falls.
        Do("touch RCCar", "wait 0.5");
        Assert.True(engine.isPlaying);
        Assert.True(car.transform.position.x < carX);
        Until(() => Logic.hero.transform.position.x > car.transform.position.x + 1);
        float volume = engine.volume;
        Do("wait 0.5");
        Assert.True(engine.volume < volume);

        // Crashing into a pie kills the hero and stops the car's engine as well.
        Pie pie = Lay("Pies").GetComponentsInChildren<Pie>()[0];
        Do("touch Pie");
        Assert.Equal("Pie_Crash", pie.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).name);
        Assert.True(pie.GetComponent<AudioSource>().isPlaying);
        Assert.True(Logic.hero.IsDead());
        Assert.False(engine.isPlaying);
    }

    [Fact]
    public void MudKillsTheHeroWhoSlidesOnItAndTheTrampolineLaunchesHim()
    {
        PlayNormalRun();
        Lay("MudPit");
        // Sliding a second after touching mud is expected to be survived. Sliding right after the
        // touch plays Cody_Hit_Mud.
        Do("touch Mud", "wait 1", "click Slide", "wait 0.1");
        Assert.False(Logic.hero.IsDead());

        Do("wait 1");
        Lay("MudPit");
        Do("touch Mud", "click Slide", "wait 0.1");
        Assert.Equal("Cody_Hit_Mud", Animation("Hero"));

        Engine.Reset();
        PlayNormalRun();
        Lay("Trampolines");
        Do("touch Trampoline", "wait 0.1");
        Assert.Equal("Cody_High_Jump", Animation("Hero"));
        Assert.True(Logic.hero.GetComponent<Rigidbody2D>().velocity.y > 0);
        Do("wait 1.5");
        Assert.Equal("Cody_High_Fall", Animation("Hero"));
        Do("touch Ground");
        Assert.Equal("Cody_Land", Animation("Hero"));
        // Landing after a trampoline launch scores a point, just as after a jump.
        Assert.Equal("1", Text("ScoreText"));
    }

    [Fact]
    public void APogoPandaJumpsEveryIntervalAlternatingSidesAndFadesBehindTheHero()
    {
        PlayNormalRun();
        PogoPanda panda = Lay("Pandas").GetComponentsInChildren<PogoPanda>()[0];
        // The panda is moved 20 units along its section and unparented with its world position
        // kept, so it stands ahead of the hero on its own.
        panda.transform.localPosition = new Vector3(20, -1, 0);
        panda.transform.SetParent(null, true);
        AudioSource sound = panda.GetComponent<AudioSource>();
        // Each wait is bounded by intervalMax + 0.1 so that every jump must come within one
        // interval. The sign of horizontalForce shows its side.
        Until(() => panda.horizontalForce < 0, panda.intervalMax + 0.1f);
        Assert.True(sound.volume > 0.5f);
        Until(() => panda.horizontalForce > 0, panda.intervalMax + 0.1f);
        Until(() => Logic.hero.transform.position.x > panda.transform.position.x + 1);
        float volume = sound.volume, side = panda.horizontalForce;
        // After the hero passes, the next jump must take the opposite side, and the panda's sound
        // must be quieter.
        Until(() => panda.horizontalForce == -side, panda.intervalMax + 0.1f);
        Assert.True(sound.volume < volume);
    }
}
