/*
 * Tests for the game's ad system. Each test builds the scene, reaches the ad controller through
 * IADManager or the provider through ICore, and checks the log lines its calls print. Shows and
 * reward callbacks may arrive later, so tests either join the captured output with the output of a
 * Run("wait …") and check them together, or check a flag after the wait. Fields such as the
 * provider priorities and the repeat time are changed through GameScene.Set before the calls.
 */
using System;
using Xunit;

public class AdTests : SceneTest
{
    /// <summary>
    /// Used with Matches and DoesNotMatch, so the brackets are escaped; either provider's
    /// interstitial line matches.
    /// </summary>
    const string AnyInterstitial = @"\[admob\] show interstitial|\[unityads\] show video";

    static IADManager Ads
    {
        // The controller is taken from the AdSystem object but used only through IADManager, so
        // the tests go through the interface.
        get { return Get<MAdController>("AdSystem"); }
    }

    [Fact]
    public void Ads_ListProvidersAndPositions_ShowByProviderAndDefault_BannerShownAndRemoved()
    {
        StartGame();

        Assert.Equal(new[] { "admob", "unity" }, Ads.GetADProviders());
        Assert.Equal(new[] { "Top", "Bottom", "TopLeft", "TopRight", "BottomLeft", "BottomRight" }, Ads.GetBannerPositions());
        Assert.Contains("[unityads] show video", Capture(() => Ads.ShowInterstitial("unity")));
        Assert.Contains("[admob] show interstitial", Capture(() => Ads.ShowInterstitial("admob")));
        // With no provider named, the admob line is expected; the wait output is added so the test
        // passes whether the show happens at once or a little later.
        Assert.Contains("[admob] show interstitial", Capture(() => Ads.ShowInterstitial()) + Run("wait 0.1"));
        // The expected line names position 1 for "Top", the first name in the list checked above.
        Assert.Contains("[admob] banner defaultBanner shown at position 1", Capture(() => Ads.ShowBanner("Top")));
        Assert.Contains("[admob] banner defaultBanner removed", Capture(() => Ads.HideBanner()));
        Assert.Throws<ArgumentException>(() => Ads.ShowBanner("Middle"));
    }

    [Fact]
    public void Ads_RewardedByDefault_UnityAdsRewardsWhenFinished()
    {
        StartGame();
        bool rewarded = false;

        Assert.Contains("[unityads] show rewardedVideo", Capture(() => Ads.ShowRewardInterstitial(() => rewarded = true)));
        Run("wait 0.1");

        Assert.True(rewarded);
    }

    [Theory]
    [InlineData("Skipped")]
    [InlineData("Failed")]
    public void Ads_UnityAdNotFinished_KeepsTheRewardCallbackUnrun(string result)
    {
        StartGame();
        bool rewarded = false;

        // The result is set before the show, so the Unity ad that follows ends as skipped or
        // failed.
        Run("adresult " + result);
        Ads.ShowRewardInterstitial(() => rewarded = true);
        Run("wait 0.1");

        Assert.False(rewarded);
    }

    [Fact]
    public void Ads_AdMobReward_RunsWhenTheAdCloses()
    {
        StartGame();
        bool rewarded = false;

        Assert.Contains("[admob] show interstitial", Capture(() => Ads.ShowRewardInterstitial(() => rewarded = true, "admob")));
        Assert.False(rewarded);
        Run("wait 0.1");

        Assert.True(rewarded);
    }

    [Fact]
    public void Ads_UnityNotReady_RewardedFallsBackToAdMob()
    {
        // Unlike the other tests, this one builds the scene itself and waits only 0.02 s. Per the
        // test name, the Unity rewarded video is not ready yet, so the reward has to come through
        // AdMob.
        GrantAdPermissions();
        GameScene.Build();
        Run("wait 0.02");
        bool rewarded = false;

        Ads.ShowRewardInterstitial(() => rewarded = true);
        var output = Run("wait 0.2");

        Assert.DoesNotContain("rewardedVideo", output);
        Assert.Contains("[admob] show interstitial", output);
        Assert.True(rewarded);
    }

    [Fact]
    public void Ads_UnknownProvider_ShowsNothingAndNeverRewards()
    {
        StartGame();
        bool rewarded = false;

        var output = Capture(() =>
        {
            Ads.ShowInterstitial("nobody");
            Ads.ShowRewardInterstitial(() => rewarded = true, "nobody");
        }) + Run("wait 0.1");

        Assert.DoesNotMatch(AnyInterstitial + "|rewardedVideo", output);
        Assert.False(rewarded);
    }

    [Theory]
    [InlineData(0u, 1u, "[unityads] show video")]
    [InlineData(1u, 0u, "[admob] show interstitial")]
    [InlineData(0u, 0u, null)]
    public void Ads_RandomPick_FollowsPriorities_ZeroWeightNeverPicked(uint admob, uint unity, string shown)
    {
        StartGame();
        var ads = Get<MAdController>("AdSystem");
        GameScene.Set(ads, "priorityAdMob", admob);
        GameScene.Set(ads, "priorityUnityAD", unity);

        // Repeated five times so that a zero-weight provider picked even once fails the test. The
        // 0/0 case expects neither interstitial line.
        for (int i = 0; i < 5; i++)
        {
            var output = Capture(() => Ads.ShowInterstitial("random")) + Run("wait 0.1");
            if (shown == null)
                Assert.DoesNotMatch(AnyInterstitial, output);
            else
                Assert.Equal(1, Count(output, shown));
        }
    }

    [Fact]
    public void Ads_AdMobAskedBeforeALoad_ShowsAfterOnAdLoaded()
    {
        StartGame();

        // Two calls in a row: only one show line appears at once, and exactly one more appears
        // after the wait, which by the test name follows OnAdLoaded.
        var asked = Capture(() =>
        {
            Ads.ShowInterstitial("admob");
            Ads.ShowInterstitial("admob");
        });

        Assert.Equal(1, Count(asked, "[admob] show interstitial"));
        Assert.Equal(1, Count(Run("wait 0.1"), "[admob] show interstitial"));
    }

    [Fact]
    public void Ads_RepeatTimer_ShowsAnAdEveryShowAdTimeSeconds()
    {
        StartGame();
        GameScene.Set(Get<MAdController>("AdSystem"), "showAdTime", 5f);
        // With showAdTime at 5, nothing is shown in the first 6 s, so the repeat only starts after
        // a show.
        Assert.DoesNotMatch(AnyInterstitial, Run("wait 6"));

        Ads.ShowInterstitial("unity");

        // After the manual show, the next one comes between 4.9 s and 5.1 s, and exactly one more
        // comes in the following 5 s.
        Assert.DoesNotContain("show video", Run("wait 4.9"));
        Assert.Equal(1, Count(Run("wait 0.2"), "[unityads] show video"));
        Assert.Equal(1, Count(Run("wait 5"), "[unityads] show video"));
    }

    [Fact]
    public void Ads_ResetIDs_ClearsTheIdsForTheNextInitialization()
    {
        StartGame();

        Ads.ResetIDs();

        // After ResetIDs, the next AdMob initialization logs empty banner and interstitial ids.
        Assert.Contains("[admob] initialized banner= interstitial=", Run("wait 2.5"));
    }

    [Fact]
    public void AdProvider_ShowsRandomAndRewardedAds_AndHandlesTheCoreDirectives()
    {
        StartGame();
        var provider = Get<MADProvider>("AdSystem");
        bool rewarded = false;

        Assert.Matches(AnyInterstitial, Capture(provider.ShowAD) + Run("wait 0.1"));
        provider.ShowRewardedAD(() => rewarded = true);
        Run("wait 0.1");
        Assert.True(rewarded);

        var core = (ICore)provider;
        var messages = new[] { "ON START SCREEN", "LOADING STARTED", "LOADING IN PROCESS", "LOADING FINISHED", "LOADING ABORTED", "GAME LAUNCHED", "GAME ABORTED" };
        var directives = core.GetListOfUsedDirectives();
        Assert.Equal(messages.Length, directives.Length);
        // Messages are paired with directives by index, so both lists must have the same length
        // and order.
        for (int i = 0; i < directives.Length; i++)
            Assert.Contains("[DebugMode] MADProvider: " + messages[i], Capture(() => core.SendDirective(directives[i])));
        // A directive outside the list prints nothing at all.
        Assert.Equal(string.Empty, Capture(() => core.SendDirective("Unknown")));
    }
}
