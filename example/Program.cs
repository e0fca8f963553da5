using System;
using System.Globalization;
using System.IO;
using UnityEngine;

/// <summary>
/// The host's part of the engine: starts the player loop at scene 0 and runs one typed command a
/// line from standard input, until quit, the end of input or Application.Quit.
/// Saves and settings go into the folder given as the first argument.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        string dataPath = args.Length > 0 ? args[0]
            : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "unity-game-example");

        PlayerLoop.Reset(Path.GetFullPath(dataPath), Scenes.Build);
        PlayerLoop.Start();
        Commands commands = new Commands(Console.Out);
        Console.WriteLine("saves and settings in " + Application.persistentDataPath);

        string line;
        while ((line = Console.ReadLine()) != null && commands.Run(line))
        {
        }
    }
}
