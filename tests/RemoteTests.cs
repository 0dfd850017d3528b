/*
 * Checks the remote-settings flow, where entries sent by remote commands choose which other app
 * the more-games banner promotes, with its title, hue, banner object and store link. It falls back
 * to defaults once every entry is installed or visited. The Off switch, the one-time banner with
 * room made for it, the title fade and the rate dialog are covered too.
 */
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RemoteTests : SceneTest
{
    /// <summary>
    /// Sends two promoted apps as entries 0 and 1, each with title, bundle, hue and banner object,
    /// then waits for the banner to switch.
    /// </summary>
    string StartWithTwoPromotedApps()
    {
        StartGame(false);
        return Run("remote title0 Saber Duel", "remote bundle0 com.example.duel", "remote hue0 120", "remote object0 BannerSaber",
            "remote title1 Blaster", "remote bundle1 com.example.blaster", "remote hue1 40.5", "remote object1 BannerBlaster", "wait 4");
    }

    [Fact]
    public void RemoteSettings_PromoteTheFirstAppNeitherInstalledNorVisited()
    {
        // The hue reads the same on a device whose locale writes numbers with a decimal comma.
        var culture = CultureInfo.CurrentCulture;
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        string output;
        try
        {
            output = StartWithTwoPromotedApps();
        }
        finally
        {
            CultureInfo.CurrentCulture = culture;
        }

        // The banners slide out and back in, and entry 1, Blaster, is promoted, with its hue 40.5
        // read intact under the comma locale.
        Assert.Contains("[anim] Banners: play CenterToLeft", output);
        Assert.Contains("[anim] Banners: play LeftToCenter", output);
        Assert.Equal("Blaster", Get<Text>("MoreGamesTitle").text);
        Assert.True(Get<Transform>("BannerBlaster").gameObject.activeSelf);
        Assert.False(Get<Transform>("BannerDefault").gameObject.activeSelf);
        Assert.Equal(40.5f, Get<_2dxFX_HSV>("SmallBlade")._HueShift);
        Assert.Equal("https://play.google.com/store/apps/details?id=com.example.blaster", Get<A_MoreGames>("MoreGamesButton").link);
        Assert.True(Get<Text>("MoreGamesTips").gameObject.activeSelf);
    }

    [Theory]
    [InlineData("click MoreGamesButton")]
    [InlineData("install com.example.blaster")]
    public void RemoteSettings_VisitedOrInstalled_PromotesTheNext_ThenTheDefaults(string command)
    {
        StartWithTwoPromotedApps();

        // Whether clicked or installed, Blaster is marked under its bundle in PlayerPrefs, and the
        // banner moves on to Saber Duel with hue 120.
        var visited = Run(command, "wait 4");
        Assert.Equal("Saber Duel", Get<Text>("MoreGamesTitle").text);
        Assert.Equal(120f, Get<_2dxFX_HSV>("SmallBlade")._HueShift);
        Assert.Equal(1, PlayerPrefs.GetInt("com.example.blaster"));

        // With both apps installed, the defaults return: "More Games", the default banner, hue 200
        // and no tips.
        Run("install com.example.duel", "wait 4");
        Assert.Equal("More Games", Get<Text>("MoreGamesTitle").text);
        Assert.True(Get<Transform>("BannerDefault").gameObject.activeSelf);
        Assert.Equal(200f, Get<_2dxFX_HSV>("SmallBlade")._HueShift);
        Assert.False(Get<Text>("MoreGamesTips").gameObject.activeSelf);
    }

    [Fact]
    public void RemoteSettings_OffHidesTheGame_OnRestoresAndForcesAnUpdate()
    {
        StartGame(false);

        Run("remote ShowAdmobBanner true", "wait 2", "remote Off true", "wait 1");
        // Off shrinks RemoteSettings to zero width and hides the small saber; turning it back on
        // forces an update and restores the scale and the banners.
        Assert.Equal(0f, Get<Transform>("RemoteSettings").localScale.x);
        Assert.False(Get<Transform>("SmallSaber").gameObject.activeSelf);

        var on = Run("remote Off false", "call RemoteSettings On", "wait 1");
        Assert.Contains("[remote] force update", on);
        Assert.Equal(1f, Get<Transform>("RemoteSettings").localScale.x);
        Assert.True(Get<Transform>("Banners").gameObject.activeSelf);
    }

    [Fact]
    public void RemoteSettings_ShowAdmobBannerOnce_AndMakeRoomForIt()
    {
        StartGame();

        var output = Run("remote ShowAdmobBanner true", "remote PrepareScreenForAdmobBanner true", "wait 6");

        // Over six seconds the banner is shown exactly once, and the Weapons panel's bottom anchor
        // rises to 0.1 to leave room.
        Assert.Equal(1, Count(output, "[admob] banner defaultBanner shown at position 4"));
        Assert.Equal(0.1f, Get<RectTransform>("Weapons").anchorMin.y);
    }

    [Fact]
    public void MoreGames_TitleChangesSmoothly_LinkMarksTheAppVisited_DeveloperPageOpens()
    {
        StartGame(false);
        var title = Get<Text>("MoreGamesTitle");

        // At 1.5 s the title still reads the old text at zero alpha; a second later it reads
        // Blaster and is mostly opaque, so the change fades out and back in.
        Run("remote title0 Blaster", "remote bundle0 com.example.blaster", "remote hue0 40", "remote object0 BannerBlaster", "wait 1.5");
        Assert.Equal("More Games", title.text);
        Assert.True(title.color.a <= 0f);
        Run("wait 1");
        Assert.Equal("Blaster", title.text);
        Assert.True(title.color.a > 0.5f);

        Assert.Contains("[url] open https://play.google.com/store/apps/details?id=com.example.blaster", Run("click MoreGamesButton"));
        Assert.Equal(1, PlayerPrefs.GetInt("com.example.blaster"));
        Assert.Contains("[url] open https://play.google.com/store/apps/developer?id=Example%20Studio", Run("click DeveloperPage"));
    }

    [Theory]
    [InlineData("RATE NOW", true, 1)]
    [InlineData("NO, THANKS", false, 1)]
    [InlineData("LATER", false, 0)]
    public void Rate_NativeDialogWithThreeButtons(string button, bool opensStore, int rated)
    {
        StartGame(false);

        Assert.Contains("[dialog] Rate this game: If you enjoy using this game", Run("click RateButton"));
        // RATE NOW opens the store and sets "rated" to 1, NO, THANKS sets it without opening, and
        // LATER leaves it 0.
        var output = Run("dialog " + button);

        Assert.Equal(opensStore, output.Contains("[url] open market://details?id=com.example.program"));
        Assert.Equal(rated, PlayerPrefs.GetInt("rated"));
    }
}
