using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

/// <summary>
/// The host: builds the game's scene on the engine stand-in and plays it, one typed command a line.
/// An optional file stands in for the device's storage of PlayerPrefs: read before the scene is
/// built, written when the input ends (the app closed).
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        string prefsFile = args.FirstOrDefault();
        Engine.Reset();
        if (prefsFile != null && File.Exists(prefsFile))
            LoadPrefs(prefsFile);
        GameScene.Build();
        var runner = new CommandRunner();
        string line;
        while ((line = Console.ReadLine()) != null && runner.Execute(line))
        {
        }
        if (prefsFile != null)
            SavePrefs(prefsFile);
    }

    /// <summary>
    /// One value a line: its type, key and value, separated by tabs.
    /// </summary>
    static void SavePrefs(string file)
    {
        File.WriteAllLines(file, PlayerPrefs.All.Select(pref =>
            (pref.Value is int ? "int" : pref.Value is float ? "float" : "string") + "\t" + pref.Key + "\t" + Convert.ToString(pref.Value, CultureInfo.InvariantCulture)));
    }

    static void LoadPrefs(string file)
    {
        foreach (var fields in File.ReadAllLines(file).Select(line => line.Split('\t', 3)))
        {
            if (fields[0] == "int")
                PlayerPrefs.SetInt(fields[1], int.Parse(fields[2], CultureInfo.InvariantCulture));
            else if (fields[0] == "float")
                PlayerPrefs.SetFloat(fields[1], float.Parse(fields[2], CultureInfo.InvariantCulture));
            else
                PlayerPrefs.SetString(fields[1], fields[2]);
        }
    }
}
