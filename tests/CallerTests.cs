/*
 * Exercises the program's shared services through their public calls and scene commands:
 * PreBuildConfig's values and the requester lists it writes to prebuild-config.json, the menu
 * manager's named button events, Dock's module lookup, and the random-range and time-text helpers.
 * Results are read back from state, from the config file on disk or from printed output.
 */
using System.IO;
using System.Linq;
using DockStation;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Exposes the protected registration under the fixed event name "Menu", which the registration
/// test looks up.
/// </summary>
public class MenuModule : Module
{
    public void Register(IMenuManager menuManager, Button button, UnityAction action)
    {
        TryRegisterButtonEventInMenuManager(menuManager, "Menu", button, action);
    }
}

public class CallerTests : SceneTest
{
    /// <summary>
    /// Reread on each call, so an assert sees what PreBuildConfig has written to disk at that
    /// moment.
    /// </summary>
    static JObject ConfigFile()
    {
        return JObject.Parse(File.ReadAllText("Assets/Resources Static/prefs/prebuild-config.json"));
    }

    [Fact]
    public void PreBuildConfig_GetsAndSetsParameters_CallUpdateParametersGathersTheModules()
    {
        PreBuildConfig.SetParameter("Project Name", "Program");
        Assert.Equal("Program", PreBuildConfig.GetParameter("Project Name", "tester"));
        // GetParameter recorded "tester" as a requester of the key, while SetParameter added none.
        Assert.Equal(new[] { "tester" }, ConfigFile()["Project Name"]["requesters"].ToObject<string[]>());

        StartGame(false);
        PreBuildConfig.SetParameter(PreBuildConfig.KEYS.AD_ID_ADMOB_BANNER, "banner-1");
        // Prebuild rebuilds the requester lists from the modules that ask: "Project Name" ends
        // with none, and the banner key lists MAdController.
        var output = Run("prebuild");

        Assert.Contains("[prebuild] MAdController string: idBaner=banner-1", output);
        Assert.Empty(ConfigFile()["Project Name"]["requesters"]);
        Assert.Contains("MAdController", ConfigFile()[PreBuildConfig.KEYS.AD_ID_ADMOB_BANNER]["requesters"].ToString());
    }

    [Fact]
    public void PreBuildConfig_AdModuleParameters_GroupedByType_TestIdsSplitOnBars()
    {
        StartGame(false);
        var ads = Get<MAdController>("AdSystem");
        PreBuildConfig.SetParameter(PreBuildConfig.KEYS.AD_TEST_IMEI_NUMBERS, "A|B");
        PreBuildConfig.SetParameter(PreBuildConfig.KEYS.AD_INTERSTITIAL_FREQUENCY, "120");
        PreBuildConfig.SetParameter(PreBuildConfig.KEYS.AD_BANNER_POSITION, "Top");

        // Maps each module to groups named by value type, each holding serialized property paths
        // and values; "A|B" becomes an array of size 2 holding "A" and "B".
        var parameters = PreBuildConfig.CallUpdateParameters()[ads];

        Assert.Equal(new[] { "int", "string", "float", "bool" }, parameters.Keys);
        Assert.Equal(2, parameters["int"]["testDevicesIMEIs.Array.size"]);
        Assert.Equal("A", parameters["string"]["testDevicesIMEIs.Array.data[0]"]);
        Assert.Equal("B", parameters["string"]["testDevicesIMEIs.Array.data[1]"]);
        Assert.Equal(120f, parameters["float"]["showAdTime"]);
        Assert.Equal(true, parameters["bool"]["isShowUnityAdInTimer"]);
        Assert.Equal(MAdController.AdPosition.Top, ads.defaultBannerPosition);

        // Lower-case "top" still yields Top, so the position is matched without regard to case;
        // "0" turns the timer flag off where 120 turned it on.
        PreBuildConfig.SetParameter(PreBuildConfig.KEYS.AD_BANNER_POSITION, "top");
        PreBuildConfig.SetParameter(PreBuildConfig.KEYS.AD_INTERSTITIAL_FREQUENCY, "0");
        parameters = PreBuildConfig.CallUpdateParameters()[ads];
        Assert.Equal(false, parameters["bool"]["isShowUnityAdInTimer"]);
        Assert.Equal(MAdController.AdPosition.Top, ads.defaultBannerPosition);
    }

    [Fact]
    public void PreBuildConfig_ListsARequesterOnce_AndFallsBackToTheDefault()
    {
        Assert.Equal("fallback", PreBuildConfig.GetParameter("Unset Key", "tester", "fallback"));
        // Repeating a requester adds no duplicate, and a call without a default still records its
        // requester, in first-request order.
        PreBuildConfig.GetParameter("Unset Key", "tester", "fallback");
        PreBuildConfig.GetParameter("Unset Key", "other");

        Assert.Equal(new[] { "tester", "other" }, ConfigFile()["Unset Key"]["requesters"].ToObject<string[]>());
    }

    [Fact]
    public void EventHub_ClickReachesEverySubscriber_UntilDetachedOrUnsubscribed()
    {
        var menu = new CMenu();
        IMenuManager manager = menu;
        var owner = new GameObject("Menu");
        var button = owner.AddComponent<Button>();
        int calls = 0;
        UnityAction one = () => calls += 1;
        UnityAction ten = () => calls += 10;

        manager.RegistrateEvent("Play", owner);
        manager.SubscribeOnEvent("Play", one, owner);
        manager.SubscribeOnEvent("Play", ten, owner);
        manager.AttachEventToButton("Play", button);
        button.onClick.Invoke();
        // Both subscribers run on one click: 1 + 10 = 11; after unsubscribing "ten", a click adds
        // only 1, giving 12.
        Assert.Equal(11, calls);

        manager.UnsubscribeFromEvent("Play", ten, owner);
        button.onClick.Invoke();
        Assert.Equal(12, calls);
        Assert.Single(menu.GetEventsDB()["Play"].subscribers);

        // Detaching silences the button, but the event's invoke delegate still reaches the
        // remaining subscriber, so 12 becomes 13.
        manager.DetachEventFromButton("Play", button);
        button.onClick.Invoke();
        Assert.Equal(12, calls);
        manager.GetEventInvoke("Play")();
        Assert.Equal(13, calls);
    }

    [Fact]
    public void Module_RegistersAButtonEvent_InTheMenuManagerOrOnTheButton()
    {
        var owner = new GameObject("Modules");
        owner.AddComponent<Dock>();
        var module = owner.AddComponent<MenuModule>();
        var menu = new CMenu();
        var viaMenu = owner.AddComponent<Button>();
        var direct = new GameObject("Direct").AddComponent<Button>();
        int calls = 0;

        // With a manager, the action goes through its "Menu" event and the module is stored as
        // registrator; with null, it goes straight onto the button, so the two clicks give 1 + 10
        // = 11.
        module.Register(menu, viaMenu, () => calls++);
        module.Register(null, direct, () => calls += 10);
        viaMenu.onClick.Invoke();
        direct.onClick.Invoke();

        Assert.Equal(11, calls);
        Assert.Same(module, menu.GetEventsDB()["Menu"].registrator.Key);
    }

    [Fact]
    public void Dock_LooksUpModulesByTypeAndInterface_WarnsWhenSeveralMatch()
    {
        StartGame();
        var ads = Get<MAdController>("AdSystem");
        var simple = Get<MSimple>("AdSystem");

        Assert.Same(ads, Dock.GetModule<MAdController>());
        Assert.Same(simple, Dock.GetModule(typeof(MSimple)));
        Assert.Same(ads, Dock.GetModuleWithInterface<IADManager>(simple, "MAdController"));
        // Naming MSimple for the IADManager lookup gives null and an error log mentioning that
        // name.
        Assert.Null(Dock.GetModuleWithInterface<IADManager>(simple, "MSimple"));
        Assert.Contains(Debug.Entries, e => e.Key == LogType.Error && e.Value.Contains("name MSimple"));

        Dock.RegistrateInterfaces(new[] { typeof(Module) }, ads);
        Dock.RegistrateInterfaces(new[] { typeof(Module) }, simple);
        // With both registered under Module, an unnamed lookup returns ads and the name selects
        // MSimple; a warning ending with MSimple is logged during these lookups.
        Assert.Same(ads, Dock.GetModuleWithInterface<Module>(simple));
        Assert.Same(simple, Dock.GetModuleWithInterface<Module>(simple, "MSimple"));
        Assert.Contains(Debug.Entries, e => e.Key == LogType.Warning && e.Value.EndsWith("MSimple."));
    }

    [Fact]
    public void RandomEx_DrawsWithinTheRange_IntMaxExclusive()
    {
        var ints = Enumerable.Range(0, 200).Select(i => RandomEx.Range(new MinMax<int>(3, 6))).ToList();
        var floats = Enumerable.Range(0, 200).Select(i => RandomEx.Range(new MinMax<float>(1.5f, 2.5f))).ToList();

        // Two hundred draws from 3..6 give exactly 3, 4 and 5, so the integer maximum is excluded.
        Assert.Equal(new[] { 3, 4, 5 }, ints.Distinct().OrderBy(i => i));
        Assert.All(floats, f => Assert.InRange(f, 1.5f, 2.5f));
    }

    [Theory]
    [InlineData(0f, "00 : 00")]
    [InlineData(65.5f, "01 : 05")]
    [InlineData(754f, "12 : 34")]
    public void ToTimeFormat_MinutesAndSeconds(float time, string text)
    {
        // Minutes and seconds get two digits each: 65.5 gives 01 and 05 with the fraction dropped,
        // and 754 gives 12 and 34.
        Assert.Equal(text, time.ToTimeFormat());
    }
}
