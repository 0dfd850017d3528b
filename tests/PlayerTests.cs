/*
 * Drives the played scene through typed commands to check player-facing features. These are the
 * colour palettes that tint and switch saber blades, experience with its saved bar, the
 * level-locked panel, the settings switchers and what they save, the config panel's slides, weapon
 * tips and the reward panel. Several tests call Play more than once with one prefs file to show a
 * value surviving a restart, since Play starts the game's statics fresh.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PlayerTests : SceneTest
{
    [Fact]
    public void ColourPalette_PickingAColour_ColoursBladeAndButton_AndSwitchesTheSaberOn()
    {
        StartGame(false);
        Assert.True(Get<Transform>("PaletteLeftPanel").gameObject.activeSelf);
        Assert.False(Get<Transform>("PaletteLeftColorize").gameObject.activeSelf);

        // Picking swatch 2 tints both the blade and the colorize button's image with hue 180 and
        // the swatch's saturation. It also switches the saber on once, closes the palette panel
        // and brings back the colorize button.
        var output = Run("click PaletteLeftSwatch2", "wait 1");

        var swatch = Get<_2dxFX_HSV>("PaletteLeftSwatch2");
        foreach (var hsv in new[] { Get<_2dxFX_HSV>("Lightsaber(Clone)/Blade"), Get<_2dxFX_HSV>("PaletteLeftColorize/Image") })
        {
            Assert.Equal(180f, hsv._HueShift);
            Assert.Equal(swatch._Saturation, hsv._Saturation);
        }
        Assert.Contains("one-shot saber-on", output);
        Assert.False(Get<Transform>("PaletteLeftPanel").gameObject.activeSelf);
        Assert.True(Get<Button>("PaletteLeftColorize").isActiveAndEnabled);
    }

    [Fact]
    public void ColourPalette_OnALitSaber_SwitchesItOffWhileOpen_StaffHasOneSideEach()
    {
        StartGame(false);
        // On the staff, each palette colours one side: choosing colour 1 on the right palette
        // lights only the right blade with hue 90 and leaves the left at hue 0.
        Run("click WeaponRight", "wait 0.1", "call PaletteRight btnChooseTheColor 1", "wait 0.5");
        var staff = Get<AWeaponLightsaberStaff>("Staff(Clone)");
        Assert.True(staff.RightBladeIsActive);
        Assert.False(staff.LeftBladeIsActive);
        Assert.Equal(90f, staff.RightBlade.GetComponent<_2dxFX_HSV>()._HueShift);
        Assert.Equal(0f, staff.LeftBlade.GetComponent<_2dxFX_HSV>()._HueShift);

        // Opening the palette over a lit blade switches that blade off while the panel is shown.
        Run("click PaletteRightColorize", "wait 0.5");

        Assert.False(staff.RightBladeIsActive);
        Assert.True(Get<Transform>("PaletteRightPanel").gameObject.activeSelf);
    }

    [Fact]
    public void Experience_FillsTheBar_LevelsUp_IsSavedAndRestored_CheatAddsAHundred()
    {
        var prefs = Path.GetTempFileName();
        // Ninety-eight XP fills the bar to 0.98 without a level-up, and the cheat adds a hundred
        // levels, so the level reads 101.
        Play(prefs, "wait 0.1", "call Experience IncreaseXp 98", "click XpCheat", "wait 0.1");
        Assert.Equal("101", Get<Text>("LevelText").text);

        // A second start with the same prefs file restores both the level and the bar fraction.
        Play(prefs, "wait 0.02");
        Assert.Equal("101", Get<Text>("LevelText").text);
        Assert.Equal(0.98f, Get<_2dxFX_EnergyBar>("XpBar").BarProgress);

        // Three more XP take 0.98 past a full bar, so the level rises to 102 and the bar, saved as
        // "Bar", restarts at 0.
        A_Experience.IncreaseXp(3);
        Run("wait 0.1");
        Assert.Equal("102", Get<Text>("LevelText").text);
        Assert.Equal(0f, PlayerPrefs.GetFloat("Bar", -1f));
        Assert.Equal(102, PlayerPrefs.GetInt("Level"));
    }

    [Theory]
    [InlineData(0.5f, 50, 1f, 1)]
    [InlineData(0.5f, 51, 0f, 2)]
    [InlineData(0.9f, 500, 0f, 2)]
    public void Experience_LevelsOnlyPastAFullBar_OneLevelPerCall(float bar, int xp, float expectedBar, int expectedLevel)
    {
        // Each case sets level and bar directly: 0.5 plus 50 XP reaches exactly 1 and does not
        // level; 51 passes full, giving level 2 with an empty bar; even 500 XP from 0.9 raises
        // only one level.
        A_Experience.playerLevel = 1;
        A_Experience.progressBar = bar;

        A_Experience.IncreaseXp(xp);

        Assert.Equal(expectedBar, A_Experience.progressBar, 4);
        Assert.Equal(expectedLevel, A_Experience.playerLevel);
    }

    [Fact]
    public void LevelLockedPanel_ShowsTheRequiredLevel_AndGoesOnceItSuffices()
    {
        StartGame();
        Run("click BackButton", "wait 0.1");
        // Going back shows the locked panel with the level it needs; once the cheat has levelled
        // the player up, the panel no longer exists.
        Assert.Equal("required level 3", Get<Text>("LockedText").text);

        Run("click PlayButton", "call Experience IncreaseXpCheat", "wait 0.1", "click BackButton", "wait 0.1");

        Assert.False(Exists("LockedPanel"));
    }

    [Fact]
    public void Settings_StepShowSaveAndRestore_BackgroundAndFactorFollowFromTheFirstFrame()
    {
        var prefs = Path.GetTempFileName();
        var flashlightGrants = new[] { "grant android.permission.CAMERA", "grant android.permission.FLASHLIGHT" };
        Play(prefs, flashlightGrants.Concat(new[] { "wait 0.02" }).ToArray());
        Assert.Equal("On", Get<a_Switcher>("Vibrate").varText.text);
        Assert.Equal("bg-Space", Get<Image>("Background").sprite.name);
        Assert.Equal(1f, a_ConfBasicFunction.sensetivityFactor);

        // Backgrounds/Left moves to City and the background sprite follows at once; the other
        // clicks change settings that the third start reads back.
        Play(prefs, flashlightGrants.Concat(new[] { "wait 0.02", "click Backgrounds/Left", "click Vibrate/Left",
            "click Sensitivity/Right", "click Sensitivity/Right", "click Flashlight/Right", "wait 0.1" }).ToArray());
        Assert.Equal("City", Get<a_Switcher>("Backgrounds").varText.text);
        Assert.Equal("bg-City", Get<Image>("Background").sprite.name);

        Play(prefs, flashlightGrants.Concat(new[] { "wait 0.02" }).ToArray());
        Assert.Equal("Off", Get<a_Switcher>("Vibrate").varText.text);
        Assert.Equal("Highest", Get<a_Switcher>("Sensitivity").varText.text);
        Assert.Equal("City", Get<a_Switcher>("Backgrounds").varText.text);
        Assert.Equal("On", Get<a_Switcher>("Flashlight").varText.text);
        Assert.Equal("bg-City", Get<Image>("Background").sprite.name);
        // Highest sensitivity maps to factor -1, applied from the restart's first frame; with
        // vibration off, the grenade used here prints no vibrate line.
        Assert.Equal(-1f, a_ConfBasicFunction.sensetivityFactor);
        Assert.DoesNotContain("vibrate", Run("click WeaponLeft", "wait 0.1",
            "down Grenade(Clone)", "up Grenade(Clone)", "wait 3.1"));
    }

    [Theory]
    [InlineData("Right", 1, "High", 0f)]
    [InlineData("Right", 2, "Highest", -1f)]
    [InlineData("Right", 3, "Lowest", 3f)]
    [InlineData("Left", 1, "Low", 2f)]
    [InlineData("Left", 3, "Highest", -1f)]
    [InlineData("Left", 2, "Lowest", 3f)]
    public void Settings_SensitivityWrapsAtBothEnds_AndSetsItsFactor(string side, int steps, string option, float factor)
    {
        StartGame(false);

        // The starting option lies between Low and High. Right goes High (0), then Highest (-1),
        // and wraps to Lowest (3); Left goes Low (2), then Lowest (3), and wraps to Highest (-1).
        Run(Enumerable.Repeat("click Sensitivity/" + side, steps).ToArray());

        Assert.Equal(option, Get<a_Switcher>("Sensitivity").varText.text);
        Assert.Equal(factor, a_ConfBasicFunction.sensetivityFactor);
    }

    [Theory]
    [InlineData("grant", "On")]
    [InlineData("deny", "Off")]
    [InlineData("noflashlight", "Off")]
    public void Settings_FlashlightAsksForPermissions_StaysOffOnADenialOrWithoutOne(string device, string option)
    {
        StartGame(false);
        Run(device == "noflashlight" ? "noflashlight" : device + " android.permission.CAMERA");

        // Switching on asks for both permissions in this order; only the granted case ends On, and
        // the result is saved under "Flashlight".
        var output = Run("click Flashlight/Right", "wait 0.1");

        Assert.Contains("[device] permissions asked: android.permission.FLASHLIGHT, android.permission.CAMERA", output);
        Assert.Equal(option, Get<a_Switcher>("Flashlight").varText.text);
        Assert.Equal(option, PlayerPrefs.GetString("Flashlight"));
    }

    [Fact]
    public void Settings_SavedFlashlightOn_WithoutPermissions_StartsOff()
    {
        // A saved On does not survive a start without the permissions; the switcher shows Off.
        PlayerPrefs.SetString("Flashlight", "On");

        StartGame(false);

        Assert.Equal("Off", Get<a_Switcher>("Flashlight").varText.text);
    }

    [Theory]
    [InlineData(false, -1f, 0f)]
    [InlineData(true, 1f, 2f)]
    public void ConfigPanel_PlacedOffScreen_SlidesIgnoredWhileOnePlays(bool right, float min, float max)
    {
        GameScene.Build();
        var panel = Get<a_ConfigMenuController>("Config");
        // Left placement puts the panel a full width off to the left (anchors -1 to 0), and right
        // placement off to the right (1 to 2).
        panel.rightPosition = right;
        Run("wait 0.1");
        Assert.Equal(min, panel.GetComponent<RectTransform>().anchorMin.x);
        Assert.Equal(max, panel.GetComponent<RectTransform>().anchorMax.x);

        // CenterToLeft, called while LeftToCenter still plays, is dropped; the 0.6 s waits let
        // each later slide finish, so CenterToRight and RightToCenter both play.
        var slides = Run("call Config LeftToCenter", "call Config CenterToLeft", "wait 0.6", "call Config CenterToRight", "wait 0.6", "call Config RightToCenter");

        Assert.Contains("[anim] Config: play LeftToCenter", slides);
        Assert.DoesNotContain("CenterToLeft", slides);
        Assert.Contains("[anim] Config: play CenterToRight", slides);
        Assert.Contains("[anim] Config: play RightToCenter", slides);
    }

    [Fact]
    public void Tips_FlashUntilGotIt_RememberedForTheWeapon()
    {
        StartGame();
        Run("click BackButton", "click PlayButton", "wait 0.1");
        // Five weapon switches and a wait bring up the "click to fire" tip, whose alpha keeps
        // changing while it flashes.
        Run(Enumerable.Repeat("click WeaponRight", 5).Concat(new[] { "wait 0.6" }).ToArray());
        var tips = Get<Text>("Tips");
        float alpha = tips.color.a;
        Run("wait 0.2");
        Assert.NotEqual(alpha, tips.color.a);
        Assert.Equal("click to fire", tips.text);

        // Firing hides the tip and saves 1 under the current weapon's instance ID, so reopening
        // the game screen keeps it hidden.
        Run("down Trigger", "up Trigger", "wait 0.1");
        Assert.False(tips.gameObject.activeSelf);
        Assert.Equal(1, PlayerPrefs.GetInt(AWeaponController.CurrentWeapon.GetInstanceID().ToString()));

        Run("click BackButton", "click PlayButton", "wait 0.1");
        Assert.False(tips.gameObject.activeSelf);
    }

    [Fact]
    public void Reward_AcceptPlaysARewardedAd_AndRemovesTheButtonForGood()
    {
        var prefs = Path.GetTempFileName();

        // Accepting shows a rewarded video and removes the reward button; the next start with the
        // same prefs file still lacks it.
        var output = Play(prefs, AdGrants.Concat(new[] { "wait 0.1", "click RewardButton", "wait 0.1", "click Accept", "wait 0.1" }).ToArray());

        Assert.Contains("[unityads] show rewardedVideo", output);
        Assert.False(Exists("RewardButton"));
        Assert.False(Get<Transform>("RewardPanel(Clone)").gameObject.activeSelf);

        Play(prefs, "wait 0.02");
        Assert.False(Exists("RewardButton"));
    }

    [Fact]
    public void Reward_DeclineOnlyCloses()
    {
        StartGame();

        Run("click RewardButton", "wait 0.1", "click Decline", "wait 0.1");

        Assert.True(Exists("RewardButton"));
        Assert.False(Get<Transform>("RewardPanel(Clone)").gameObject.activeSelf);
    }

    [Fact]
    public void Reward_Offline_PanelSaysSoAndKeepsOnlyTheDismissButton()
    {
        StartGame();

        // Offline, the panel shows the restart message, hides Accept and gives Decline the accept
        // sprite, leaving one button to dismiss it.
        Run("offline", "click RewardButton", "wait 0.1");

        Assert.Equal("Please turn your internet on, and restart the game", Get<Text>("RewardText").text);
        Assert.False(Get<Transform>("RewardPanel(Clone)/Accept").gameObject.activeSelf);
        Assert.Equal("btn-accept", Get<Image>("RewardPanel(Clone)/Decline").sprite.name);
    }
}
