using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The game's singletons are static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game as the example does, in a data folder of its own, and drives it with the
/// example's commands.
/// </summary>
public sealed class Play : IDisposable
{
    public readonly string Folder = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
    readonly Commands commands = new Commands(TextWriter.Null);

    public Play()
    {
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Restart();
    }

    public string SaveFile
    {
        get { return Path.Combine(Folder, "playerinfo.dat"); }
    }

    /// <summary>
    /// A new run of the program, on the same data folder.
    /// </summary>
    public void Restart()
    {
        PlayerLoop.Reset(Folder, Scenes.Build);
        PlayerLoop.Start();
    }

    /// <summary>
    /// Runs the commands; false once the run has ended.
    /// </summary>
    public bool Do(params string[] lines)
    {
        bool going = true;
        foreach (string line in lines)
        {
            going = commands.Run(line);
        }
        return going;
    }

    public void ToMenu()
    {
        Do("click StartScreen.StartButton", "click Orbit.SkipIntroButton");
        Assert.Equal(1, Scene);
    }

    public void ToFloor1()
    {
        ToMenu();
        Do("click MainMenuUIController.StartNewGamePanelConfirm", "click GameUIController.WelcomePanelContinueButton");
    }

    /// <summary>
    /// From floor 1 into the bonus level, through the radiation zone.
    /// </summary>
    public void ToBonusLevel()
    {
        ToFloor1();
        Do("touch Player RadZone", "wait 3");
        Assert.Equal(13, Scene);
    }

    /// <summary>
    /// Continues from a save of the floor before build index buildIndex.
    /// </summary>
    public void ContinueTo(int buildIndex)
    {
        File.WriteAllText(SaveFile, "{\"currentLevel\":" + (buildIndex - 1) + ",\"hasSaved\":true}");
        ToMenu();
        Do("click MainMenuUIController.ContinueButtonPressed");
        Assert.Equal(buildIndex, Scene);
    }

    public void FlipSwitchAndTakeLift()
    {
        Do("touch Player Switch", "press Space", "touch Player ExitLift");
    }

    public static int Scene
    {
        get { return SceneManager.GetActiveScene().buildIndex; }
    }

    public static GameObject Object(string name)
    {
        return PlayerLoop.Objects.FirstOrDefault(o => o.name == name);
    }

    public static T Get<T>(string name)
    {
        return Object(name).GetComponent<T>();
    }

    public static bool Active(string name)
    {
        return Object(name).activeInHierarchy;
    }

    public void Dispose()
    {
        Directory.Delete(Folder, true);
    }
}
