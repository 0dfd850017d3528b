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
}
