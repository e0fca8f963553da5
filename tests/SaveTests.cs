/*
 * Checks the save file as JSON parsed with System.Text.Json, along with GameController.Load. The
 * lift writes the scene left and the statistics, and the menu after a restart reads them back with
 * currentLevel advanced by one. Loading broken or empty text changes nothing and leaves hasSaved
 * false.
 */
using System.IO;
using System.Text.Json;
using Xunit;

/// <summary>
/// The save file is written, read back, and left alone when unreadable or empty.
/// </summary>
public class SaveTests
{
    [Fact]
    public void SaveFileHoldsTheFloorLeftAndTheStatisticsAndIsReadBackAtTheMenu()
    {
        using Play play = new Play();
        play.ToFloor1();
        // R counts one reset, and the 2 s wait makes TotalTimePlayed exceed 2 before the lift
        // writes the save.
        play.Do("press R", "click GameUIController.WelcomePanelContinueButton", "wait 2");
        play.FlipSwitchAndTakeLift();
        JsonElement saved = JsonDocument.Parse(File.ReadAllText(play.SaveFile)).RootElement;
        // currentLevel holds 2, the scene left, which is floor 1.
        Assert.Equal(2, saved.GetProperty("currentLevel").GetInt32());
        Assert.True(saved.GetProperty("hasSaved").GetBoolean());
        Assert.Equal(1, saved.GetProperty("ResetCounter").GetInt32());
        Assert.True(saved.GetProperty("TotalTimePlayed").GetSingle() > 2f);

        play.Restart();
        play.ToMenu();
        GameController game = GameController.gController;
        Assert.True(game.hasSaved);
        // Loading advances it to 3, the scene the next Continue opens.
        Assert.Equal(3, game.currentLevel);
        Assert.Equal(1, game.ResetCounter);
        // The menu's first frame is counted on top of the time read back.
        Assert.Equal(saved.GetProperty("TotalTimePlayed").GetSingle(), game.TotalTimePlayed, 0.05f);
    }

    [Fact]
    public void UnreadableOrEmptySaveFileLeavesTheValuesAsTheyWere()
    {
        using Play play = new Play();
        play.ToMenu();
        GameController game = GameController.gController;
        // Known values are set first so that any change made by Load would show.
        game.currentLevel = 7;
        game.CaptureCounter = 4;

        File.WriteAllText(play.SaveFile, "{ not json");
        game.Load();
        Assert.Equal(7, game.currentLevel);
        Assert.Equal(4, game.CaptureCounter);
        Assert.False(game.hasSaved);

        File.WriteAllText(play.SaveFile, "");
        game.Load();
        Assert.Equal(7, game.currentLevel);
        Assert.Equal(4, game.CaptureCounter);
        Assert.False(game.hasSaved);
    }
}
