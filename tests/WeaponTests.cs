/*
 * Scene tests for the weapon set, played through scripted clicks, presses, tilts and waits.
 * Weapons are reached by counting WeaponLeft/WeaponRight clicks from the starting lightsaber: one
 * left gives the grenade, two the rifle, three the plasma rifle and four the axe; one right gives
 * the staff and two the triple saber. Each test reads the logged audio, device and effect lines
 * that Run returns, inspects blade fill amounts and object activity, and checks the running score
 * in A_Experience.progressBar.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class WeaponTests : SceneTest
{
    [Fact]
    public void WeaponSwitch_RightAndLeft_ReplaceTheWeaponWrappingAtBothEnds()
    {
        StartGame(false);

        // One left from the starting lightsaber swaps it for the grenade, destroying the
        // lightsaber clone.
        Run("click WeaponLeft", "wait 0.1");
        Assert.True(Get<Grenade>("Grenade(Clone)").isActiveAndEnabled);
        Assert.False(Exists("Lightsaber(Clone)"));

        // Two rights go back through the lightsaber to the staff. The static CurrentWeapon must
        // point at the new instance.
        Run("click WeaponRight", "click WeaponRight", "wait 0.1");
        Assert.True(Get<AWeaponLightsaberStaff>("Staff(Clone)").isActiveAndEnabled);
        Assert.False(Exists("Grenade(Clone)"));
        Assert.Same(Get<Transform>("Staff(Clone)").gameObject, AWeaponController.CurrentWeapon);
    }

    [Fact]
    public void MenuButton_TurnsObjectsOffAndOn_SwitchesTheWeaponOff_ShowsAnInterstitial()
    {
        StartGame();
        Run("click WeaponLeft", "click WeaponLeft", "click WeaponLeft", "wait 0.1");

        // The regex alternation accepts either ad provider, since the test does not fix which one
        // is shown.
        var output = Run("click BackButton", "wait 0.1");

        Assert.True(Get<Transform>("Menu").gameObject.activeInHierarchy);
        Assert.False(Get<Transform>("Weapons").gameObject.activeInHierarchy);
        Assert.False(Get<Transform>("PlasmaRifle(Clone)").gameObject.activeSelf);
        Assert.Matches(@"\[admob\] show interstitial|\[unityads\] show video", output);
    }

    [Fact]
    public void Lightsaber_TapSwitchesOnAndOff_SwingsPlayAndScore()
    {
        // The flashlight preference and both permissions are set before StartGame so the torch
        // follows the blade state.
        PlayerPrefs.SetString("Flashlight", "On");
        Run("grant android.permission.CAMERA", "grant android.permission.FLASHLIGHT");
        StartGame(false);

        var on = Run("click Screen", "wait 1");
        Assert.Contains("Lightsaber(Clone): one-shot saber-on", on);
        Assert.Contains("Blade: play saber-idle (loop)", on);
        Assert.Contains("[device] flashlight on", on);
        Assert.Equal(1f, Get<Image>("Blade").fillAmount);
        Assert.True(Get<AWeaponController>("Lightsaber(Clone)").IsActive);
        Assert.Equal("Do swing", Get<Text>("Tips").text);

        // A tilt of 4 reports the hard band within the first 0.02 s, before the low band. Low and
        // medium arrive only after further frames.
        var swing = Run("tilt 4 0 0", "wait 0.02");
        Assert.Contains("one-shot saber-hard", swing);
        Assert.DoesNotContain("one-shot saber-low", swing);
        swing += Run("wait 0.08", "tilt 0 0 0");
        Assert.Contains("one-shot saber-low", swing);
        Assert.Contains("one-shot saber-medium", swing);
        Assert.Contains("one-shot saber-hard", swing);
        Assert.Contains("[device] vibrate 100 ms", swing);
        Assert.Contains("[device] flashlight off", swing);
        // One completed swing adds 0.01 to the score.
        Assert.Equal(0.01f, A_Experience.progressBar, 4);

        var off = Run("click Screen", "wait 1");
        Assert.Contains("one-shot saber-off", off);
        Assert.Contains("Blade: stop saber-idle", off);
        Assert.Equal(0f, Get<Image>("Blade").fillAmount);
        Assert.False(Get<AWeaponController>("Lightsaber(Clone)").IsActive);
    }

    /// <summary>
    /// Tilt thresholds: 2 reaches only low, 2.5 adds medium, and 4 reaches all three bands.
    /// </summary>
    [Theory]
    [InlineData(2f, new[] { "low" }, new[] { "medium", "hard" })]
    [InlineData(2.5f, new[] { "low", "medium" }, new[] { "hard" })]
    [InlineData(4f, new[] { "low", "medium", "hard" }, new string[0])]
    public void Lightsaber_SwingStrength_ReachesItsBands(float tilt, string[] played, string[] notPlayed)
    {
        StartGame(false);
        Run("click Screen", "wait 1");

        var swing = Run("tilt " + tilt + " 0 0", "wait 0.1");

        foreach (var band in played)
            Assert.Contains("one-shot saber-" + band, swing);
        foreach (var band in notPlayed)
            Assert.DoesNotContain("one-shot saber-" + band, swing);
    }

    [Fact]
    public void Lightsaber_AfterHitSilence_SpacesSwingsAndMutesTheStart()
    {
        StartGame(false);

        // A swing started right with the switch-on is muted, so no low swing sounds in the first
        // 0.4 s.
        var start = Run("click Screen", "tilt 2 0 0", "wait 0.4");
        Assert.DoesNotContain("saber-low", start);

        // A steady tilt of 2 then yields three or four low swings per second, spaced out rather
        // than one per frame.
        var swings = Run("wait 1");
        Assert.InRange(Count(swings, "one-shot saber-low"), 3, 4);
    }

    [Fact]
    public void Staff_BladesSwitchOnAndOffOnTheirOwn_ShareTheIdleLoop()
    {
        StartGame(false);
        Run("click WeaponRight", "wait 0.1");
        var staff = Get<AWeaponLightsaberStaff>("Staff(Clone)");

        // The first blade lit starts the shared idle loop on LeftBlade. The right blade stays
        // unlit.
        var left = Run("click LeftButton", "wait 0.5");
        Assert.Contains("one-shot staff-left-on", left);
        Assert.Contains("LeftBlade: play staff-idle (loop)", left);
        Assert.True(staff.LeftBladeIsActive);
        Assert.Equal(0f, staff.RightBlade.fillAmount);

        // The idle loop is already playing, so lighting the second blade does not start it again.
        var right = Run("click RightButton", "wait 0.5");
        Assert.Contains("one-shot staff-right-on", right);
        Assert.DoesNotContain("play staff-idle", right);
        Assert.Equal(1f, staff.RightBlade.fillAmount);

        var swing = Run("tilt 4 0 0", "wait 0.02");
        Assert.Contains("one-shot staff-hard", swing);
        Assert.DoesNotContain("one-shot staff-low", swing);
        Run("wait 0.08", "tilt 0 0 0");

        // With the right blade still lit, the idle loop keeps running and the weapon stays active.
        var leftOff = Run("click LeftButton", "wait 0.5");
        Assert.DoesNotContain("stop staff-idle", leftOff);
        Assert.Equal(0f, staff.LeftBlade.fillAmount);
        Assert.True(Get<AWeaponController>("Staff(Clone)").IsActive);

        // Putting out the last blade stops the shared loop, which is still logged against
        // LeftBlade, and deactivates the staff.
        var rightOff = Run("click RightButton", "wait 0.5");
        Assert.Contains("one-shot staff-right-off", rightOff);
        Assert.Contains("LeftBlade: stop staff-idle", rightOff);
        Assert.False(Get<AWeaponController>("Staff(Clone)").IsActive);
    }

    [Fact]
    public void TripleSaber_TapsMainBladeThenSideBladesThenOff()
    {
        StartGame(false);
        Run("click WeaponRight", "click WeaponRight", "wait 0.1");

        // Successive taps cycle: the main blade only, then the side blades, then everything off.
        Assert.Contains("one-shot triple-on", Run("click Screen", "wait 0.5"));
        Assert.Equal(1f, Get<Image>("Blade").fillAmount);
        Assert.Equal(0f, Get<Image>("SideLeft").fillAmount);

        Assert.Contains("one-shot triple-sides-on", Run("click Screen", "wait 0.5"));
        Assert.Equal(1f, Get<Image>("SideRight").fillAmount);

        Assert.Contains("one-shot triple-off", Run("click Screen", "wait 0.5"));
        Assert.Equal(0f, Get<Image>("Blade").fillAmount);
        Assert.Equal(0f, Get<Image>("SideLeft").fillAmount);
        Assert.False(Get<AWeaponController>("Triple(Clone)").IsActive);
    }

    [Fact]
    public void TripleSaber_AutoOnLightsAllBlades_OffSaberPutsThemOutWithTheTorch()
    {
        PlayerPrefs.SetString("Flashlight", "On");
        Run("grant android.permission.CAMERA", "grant android.permission.FLASHLIGHT");
        StartGame(false);
        Run("click WeaponRight", "click WeaponRight", "wait 0.1");

        // Clicking the first left swatch lights both main and side blades at once, and the torch
        // comes on with them.
        Assert.Contains("[device] flashlight on", Run("click PaletteLeftSwatch1", "wait 1.5"));
        Assert.Equal(1f, Get<Image>("Blade").fillAmount);
        Assert.Equal(1f, Get<Image>("SideRight").fillAmount);
        var swing = Run("tilt 4 0 0", "wait 0.02", "tilt 0 0 0");
        Assert.Contains("one-shot triple-hard", swing);
        Assert.DoesNotContain("one-shot triple-low", swing);

        // The colourize button puts the blades out, stops the idle loop and turns the torch off
        // together.
        var off = Run("click PaletteLeftColorize", "wait 0.5");
        Assert.Contains("Blade: stop triple-idle", off);
        Assert.Contains("[device] flashlight off", off);
        Assert.Equal(0f, Get<Image>("SideRight").fillAmount);
        Assert.False(Get<AWeaponController>("Triple(Clone)").IsActive);
    }

    [Fact]
    public void Melee_TapTogglesEffectsAndIdle_HardSwingScoresAndVibrates()
    {
        StartGame(false);
        Run("click WeaponLeft", "click WeaponLeft", "click WeaponLeft", "click WeaponLeft", "wait 0.1");

        // A tap starts the axe idle loop and enables its Flames child.
        var on = Run("click Screen", "wait 0.6");
        Assert.Contains("Axe(Clone): play axe-idle (loop)", on);
        Assert.True(Get<Transform>("Axe(Clone)/Flames").gameObject.activeSelf);

        var swing = Run("tilt 4 0 0", "wait 0.02");
        Assert.Contains("one-shot axe-hard", swing);
        Assert.DoesNotContain("one-shot axe-low", swing);
        swing += Run("wait 0.08");
        Assert.Contains("one-shot axe-medium", swing);
        Assert.Contains("one-shot axe-hard", swing);
        Assert.Contains("[device] vibrate 100 ms", swing);
        Assert.Equal(0.01f, A_Experience.progressBar, 4);

        // Switching off takes effect at once: the idle loop stops and Flames is hidden with no
        // wait.
        var off = Run("tilt 0 0 0", "click Screen");
        Assert.Contains("Axe(Clone): stop axe-idle", off);
        Assert.False(Get<Transform>("Axe(Clone)/Flames").gameObject.activeSelf);
    }

    [Fact]
    public void PlasmaRifle_SingleShotScoresTwo_AutoModeFiresUntilRelease()
    {
        StartGame(false);
        Run("click WeaponLeft", "click WeaponLeft", "click WeaponLeft", "wait 0.5");

        // A single shot scores 0.02.
        var shot = Run("down Trigger", "up Trigger");
        Assert.Contains("PlasmaRifle(Clone): one-shot plasma-shot", shot);
        Assert.Equal(0.02f, A_Experience.progressBar, 4);

        Run("click Auto", "wait 0.5");
        Assert.True(Get<Transform>("PlasmaRifle(Clone)/Auto/AutoOn").gameObject.activeSelf);
        Assert.False(Get<Transform>("PlasmaRifle(Clone)/Auto/AutoOffText").gameObject.activeSelf);
        // Holding the trigger 0.5 s in auto mode gives three flashes. The score ends at 0.05, the
        // earlier 0.02 plus 0.01 per flash.
        var auto = Run("down Trigger", "wait 0.5", "up Trigger", "wait 0.5");
        Assert.Contains("PlasmaRifle(Clone): play plasma-loop (loop)", auto);
        Assert.Equal(3, Count(auto, "[fx] PlasmaFlash: play"));
        Assert.Contains("one-shot plasma-loop-end", auto);
        Assert.Equal(0.05f, A_Experience.progressBar, 4);
    }

    [Fact]
    public void PlasmaRifle_TooShortARepeat_IsIgnored()
    {
        StartGame(false);
        Run("click WeaponLeft", "click WeaponLeft", "click WeaponLeft", "wait 0.5");

        // The second press comes only 0.1 s after the first and fires nothing.
        var shots = Run("down Trigger", "up Trigger", "wait 0.1", "down Trigger", "up Trigger");

        Assert.Equal(1, Count(shots, "one-shot plasma-shot"));
    }

    [Fact]
    public void Rifle_BurstCountsDownTheCharge_ThenReloads_SingleFireInTheOtherMode()
    {
        StartGame(false);
        Run("click WeaponLeft", "click WeaponLeft", "wait 0.6");
        Assert.Equal("4", Get<Text>("charge").text);

        // Holding the trigger for 1 s fires the whole charge of 4, counting the text down to 0,
        // then plays the empty sound.
        var burst = Run("down Trigger", "wait 1");
        Assert.Equal(4, Count(burst, "one-shot rifle-shot"));
        Assert.Equal("0", Get<Text>("charge").text);
        Assert.Contains("one-shot rifle-empty", burst);
        // Releasing starts the reload, which refills the charge to 4 within 1.1 s.
        Assert.Contains("one-shot rifle-reload", Run("up Trigger", "wait 1.1"));
        Assert.Equal("4", Get<Text>("charge").text);

        // The mode switch hides the Clip child, and a press then fires one shot only.
        Run("click Mode", "wait 0.6");
        Assert.False(Get<Transform>("Rifle(Clone)/Mode/Clip").gameObject.activeSelf);
        var single = Run("down Trigger", "up Trigger");
        Assert.Equal(1, Count(single, "one-shot rifle-shot"));
        Assert.Equal(0.07f, A_Experience.progressBar, 4);
    }

    [Fact]
    public void Rifle_ShotTooSoon_PlaysOutOfAmmo()
    {
        StartGame(false);
        Run("click WeaponLeft", "click WeaponLeft", "click Mode", "wait 0.6");

        // In single mode a press 0.2 s after a shot plays the empty sound instead of a second
        // shot.
        var shots = Run("down Trigger", "up Trigger", "wait 0.2", "down Trigger", "up Trigger");

        Assert.Equal(1, Count(shots, "one-shot rifle-shot"));
        Assert.Contains("one-shot rifle-empty", shots);
    }

    [Fact]
    public void Grenade_PressStartsTheClock_ReleaseStartsTheCountdown_ThenBang()
    {
        StartGame(false);
        Run("click WeaponLeft", "wait 0.1");

        // Pressing starts the ticking loop and shows the first clock frame. The countdown itself
        // begins only on release.
        var press = Run("down Grenade(Clone)");
        Assert.Contains("Grenade(Clone): play grenade-clock (loop)", press);
        Assert.True(Get<Transform>("Grenade(Clone)/FrameClock0").gameObject.activeSelf);

        // The alarm is playing 2.9 s after release, and the bang comes by 3.1 s.
        Assert.Contains("play grenade-alarm (loop)", Run("up Grenade(Clone)", "wait 2.9"));
        var bang = Run("wait 0.2");
        Assert.Contains("one-shot grenade-bang", bang);
        Assert.Contains("[device] vibrate", bang);
        Assert.True(Get<Transform>("Grenade(Clone)/Explosion").gameObject.activeSelf);
        // The grenade's EventTrigger is disabled after the bang, so it takes no further presses.
        Assert.False(Get<EventTrigger>("Grenade(Clone)").enabled);
    }

    [Fact]
    public void Grenade_PressWhileRunning_StopsItBeforeTheBang()
    {
        StartGame(false);
        Run("click WeaponLeft", "wait 0.1");

        // A press 1 s into the countdown stops the alarm, clears clockIsRunning and shows the off
        // frame.
        var output = Run("down Grenade(Clone)", "up Grenade(Clone)", "wait 1", "down Grenade(Clone)");

        Assert.Contains("Grenade(Clone): stop grenade-alarm", output);
        Assert.False(Get<Grenade>("Grenade(Clone)").clockIsRunning);
        Assert.True(Get<Transform>("Grenade(Clone)/FrameOff").gameObject.activeSelf);
        // A later press without release only restarts the clock. With no countdown running, no
        // bang follows within 3 s.
        Assert.DoesNotContain("grenade-bang", Run("wait 0.5", "down Grenade(Clone)", "wait 3"));
    }
}
