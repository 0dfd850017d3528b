using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from the stand-in's reset and the game's statics as a fresh start has them,
/// in a working folder of its own for PreBuildConfig's file, and reads what the program prints.
/// </summary>
public abstract class SceneTest : IDisposable
{
    protected static readonly string[] AdGrants = new[]
    {
        "ACCESS_NETWORK_STATE", "ACCESS_WIFI_STATE", "READ_PHONE_STATE", "INTERNET",
        "WRITE_EXTERNAL_STORAGE", "ACCESS_COARSE_LOCATION", "ACCESS_FINE_LOCATION"
    }.Select(p => "grant android.permission." + p).ToArray();

    static SceneTest()
    {
        var folder = Path.Combine(Path.GetTempPath(), "program-tests-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(Path.Combine(folder, "Assets", "Resources Static", "prefs"));
        File.WriteAllText(Path.Combine(folder, "Assets", "Resources Static", "prefs", "prebuild-config.json"), "{}");
        Directory.SetCurrentDirectory(folder);
    }

    readonly TextWriter console = Console.Out;
    readonly StringWriter output = new StringWriter();
    readonly CommandRunner runner = new CommandRunner();

    protected SceneTest()
    {
        Engine.Reset();
        FreshStatics();
        Console.SetOut(output);
    }

    static void FreshStatics()
    {
        a_ConfBasicFunction.sensetivityFactor = 0f;
        A_RemoteSettingsController.currentBundle = "0";
    }

    public void Dispose()
    {
        Console.SetOut(console);
    }

    /// <summary>
    /// Builds and plays the scene; with ads, the seven permissions are granted first.
    /// </summary>
    protected string StartGame(bool ads = true)
    {
        if (ads)
            GrantAdPermissions();
        GameScene.Build();
        return Run("wait 0.1");
    }

    protected void GrantAdPermissions()
    {
        Run(AdGrants);
    }

    /// <summary>
    /// One start of example/ with the device's PlayerPrefs file, the commands typed on its input;
    /// the game's statics start fresh, as in a new process.
    /// </summary>
    protected string Play(string prefsFile, params string[] commands)
    {
        FreshStatics();
        Console.SetIn(new StringReader(string.Join("\n", commands)));
        return Capture(() => Program.Main(new[] { prefsFile }));
    }

    /// <summary>
    /// Runs the commands and returns what they printed.
    /// </summary>
    protected string Run(params string[] commands)
    {
        return Capture(() =>
        {
            foreach (var command in commands)
                runner.Execute(command);
        });
    }

    /// <summary>
    /// What the action printed.
    /// </summary>
    protected string Capture(Action action)
    {
        int start = output.GetStringBuilder().Length;
        action();
        return output.ToString().Substring(start);
    }

    protected string Show(string name)
    {
        return Run("show " + name);
    }

    /// <summary>
    /// A component of the scene's object by that name or path, active objects first.
    /// </summary>
    protected static T Get<T>(string path)
    {
        var names = path.Split(new[] { '/' }, 2);
        return Resources.FindObjectsOfTypeAll<GameObject>().Where(g => g.name == names[0])
            .OrderByDescending(g => g.activeInHierarchy)
            .Select(g => names.Length > 1 ? g.transform.Find(names[1]).gameObject : g)
            .Select(g => g.GetComponent<T>()).First(c => c != null);
    }

    protected static bool Exists(string name)
    {
        return Resources.FindObjectsOfTypeAll<GameObject>().Any(g => g.name == name);
    }

    protected static int Count(string text, string part)
    {
        return (text.Length - text.Replace(part, string.Empty).Length) / part.Length;
    }

    protected static void NoErrors()
    {
        Assert.DoesNotContain(Debug.Entries, e => e.Key == LogType.Error);
    }
}
