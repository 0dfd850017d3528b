using System;
using UnityEngine;

/// <summary>
/// The host: builds the game's scene on the engine stand-in and plays it, one typed command a line.
/// </summary>
public static class Program
{
    public static void Main()
    {
        Engine.Reset();
        GameScene.Build();
        var runner = new CommandRunner();
        string line;
        while ((line = Console.ReadLine()) != null && runner.Execute(line))
        {
        }
    }
}
