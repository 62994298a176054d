/*
 * Checks ads and the remove-ads purchase by counting lines the game prints. AdMob interstitials
 * follow deaths counted across restarts, Chartboost and the banner come once per launch, and
 * buying removes the ads only when the purchase is paid. Each test drives the game through the
 * GameTest helpers' commands and then inspects the printed output and the active objects.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

public class AdTests : GameTest
{
    /// <summary>
    /// Counts the occurrences of the text in everything printed so far; Regex.Escape makes brackets
    /// such as "[Chartboost]" match literally.
    /// </summary>
    int Count(string printed)
    {
        return Regex.Matches(output.ToString(), Regex.Escape(printed)).Count;
    }

    /// <summary>
    /// Each pass is one death and one restart: lay boxes, hit one, click Restart and wait a second
    /// for the new run.
    /// </summary>
    void DieAndRestart(int times)
    {
        for (int i = 0; i < times; i++)
        {
            Lay("Boxes");
            Do("touch Box", "click Restart", "wait 1");
        }
    }

    [Fact]
    public void TheAdMobInterstitialShowsAtTheDeathAfterTheFourthRestartThenCountsAgain()
    {
        PlayNormalRun();
        DieAndRestart(4);
        Assert.Equal(0, Count("show interstitial YOUR"));
        Lay("Boxes");
        Do("touch Box");
        Assert.Equal(1, Count("show interstitial YOUR"));

        // The count starts over after an ad: restarts five to eight bring no ad at deaths six to
        // eight, and the second ad comes at the death after the eighth restart.
        Do("click Restart", "wait 1");
        DieAndRestart(2);
        Lay("Boxes");
        Do("touch Box");
        Assert.Equal(1, Count("show interstitial YOUR"));
        Do("click Restart", "wait 1");
        Lay("Boxes");
        Do("touch Box");
        Assert.Equal(2, Count("show interstitial YOUR"));
    }

    [Fact]
    public void NoAdMobInterstitialBeforeTheTutorialIsDone()
    {
        Launch();
        Do("click Play");
        DieAndRestart(4);
        Lay("Boxes");
        Do("touch Box");
        Assert.Equal(0, Count("show interstitial"));
        Assert.Equal(0, Count("load banner"));

        // The restarts counted during the tutorial bring the first interstitial once it is done.
        Do("click Restart", "wait 1", "click Slide", "wait " + Logic.timeBetweenTutorials, "click Jump");
        Lay("Boxes");
        Do("touch Box");
        Assert.Equal(1, Count("show interstitial"));
    }

    [Fact]
    public void ChartboostShowsOncePerLaunchAndTheBannerOnce()
    {
        // Stored before Launch so that this launch already counts the tutorial as done.
        EncryptedPlayerPrefs.SetInt(GameConstants.SHOWED_TUTORIAL, 1);
        Launch();
        Do("wait 0.6", "click Options", "click Back", "click Leaderboard", "click Back", "wait 1");
        Assert.Equal(1, Count("[Chartboost] show interstitial"));
        Assert.Equal(1, Count("load banner"));
        Assert.True(Active("RemoveAds"));

        // Quit, reset and relaunch stand for a new app start; the output is not cleared, so a
        // total of 2 means Chartboost showed again in the new launch.
        Engine.Broadcast("OnApplicationQuit");
        Engine.Reset();
        Launch();
        Do("wait 0.6");
        Assert.Equal(2, Count("[Chartboost] show interstitial"));
    }

    [Fact]
    public void AnUnpaidPurchaseOrRestoreLeavesTheAdsOn()
    {
        PlayNormalRun();
        Lay("Boxes");
        Do("touch Box", "click RemoveAds");
        Logic.RestorePurchases();
        Assert.Contains("[Billing] purchase remove_ads: failed, unpaid", output.ToString());
        Assert.Contains("[Billing] restore remove_ads: nothing to restore", output.ToString());
        Assert.True(Active("RemoveAds"));
        Assert.False(PlayerPrefs.HasKey(GameConstants.REMOVE_ADS));
        Assert.Equal(0, Count("destroy banner"));
    }

    [Fact]
    public void APaidPurchaseRemovesTheAdsForGood()
    {
        EncryptedPlayerPrefs.SetInt(GameConstants.SHOWED_TUTORIAL, 1);
        Launch();
        // With Store.paid set the purchase goes through, unlike the unpaid case in the test above.
        Store.paid = true;
        Do("click RemoveAds");
        Assert.Equal(1, EncryptedPlayerPrefs.GetInt(GameConstants.REMOVE_ADS));
        Assert.Equal(1, Count("destroy banner"));
        Assert.False(Active("RemoveAds"));

        Do("click Play");
        Lay("Boxes");
        Do("touch Box", "click Home", "wait 1");
        Assert.False(Active("RemoveAds"));
        // Still 1 after a full run and the return home, so no new banner is loaded once the ads
        // are removed.
        Assert.Equal(1, Count("load banner"));
    }
}
