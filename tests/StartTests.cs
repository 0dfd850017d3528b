/*
 * Checks what start does with the ad system: granted permissions launch its modules, and a listed
 * test device switches test mode on. Without permissions the modules stay silent on Android, while
 * other platforms need none.
 */
using UnityEngine;
using Xunit;

public class StartTests : SceneTest
{
    [Fact]
    public void Start_GrantedPermissions_ActivateTheAdSystemAndLaunchItsModules()
    {
        var output = StartGame();

        Assert.Contains("MAdController is registered.", output);
        Assert.Contains("Module MADProvider: Initialization Completed!", output);
        Assert.Contains(">>> Module MAdController – Launched!", output);
        Assert.Contains("[unityads] initialized 1000000", output);
        NoErrors();
    }

    [Fact]
    public void Start_ListedTestDevice_TurnsTestModeOn()
    {
        // The device number is set before the scene builds, so it is in place when the ad modules
        // start.
        Run("device 356938035643809");

        var output = StartGame();

        Assert.Contains("[admob] initialized banner=TEST_BANNER_AD_UNIT_ID interstitial=TEST_INTERSTITIAL_AD_UNIT_ID", output);
        Assert.Contains("[unityads] initialized 1000000 (test mode)", output);
    }

    [Fact]
    public void Start_MissingPermissionOnAndroid_KeepsAdsOff_OtherPlatformsNeedNone()
    {
        Run("grant android.permission.INTERNET");
        Assert.DoesNotContain("DockStation", StartGame(false));

        Engine.Reset();
        Application.platform = RuntimePlatform.WindowsEditor;
        Assert.Contains("DockStation: Modules launched.", StartGame(false));
    }
}
