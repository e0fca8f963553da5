/*
 * Walks the front end: the start screen, the intro cutscene and the main menu panels. It covers
 * new game and continue against the save file, options that set three audio mixers and persist
 * across a restart, and the music played from the GameController object. Scene 1 is the menu,
 * scene 14 the intro and scene 2 floor 1, so continuing a save of 4 lands on scene 5. Opening a
 * menu panel hides MainMenuPanel, and going back shows it again.
 */
using System.IO;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Start screen, intro, main menu, new game, continue, options and music.
/// </summary>
public class MenuTests
{
    [Fact]
    public void StartScreenPlaysItsMusicAndOpensTheIntro()
    {
        using Play play = new Play();
        // One frame lets the start screen begin its music.
        play.Do("frame");
        Assert.True(Play.Get<AudioSource>("StartScreen").isPlaying);

        play.Do("click StartScreen.StartButton");
        Assert.Equal(14, Play.Scene);
    }

    [Fact]
    public void IntroOrbitsThePlayerShowsThePhoneAfterFiveSecondsAndEndsWithTheDialogue()
    {
        using Play play = new Play();
        // At 4.9 s the intro camera has not moved yet and the phone is still inactive.
        play.Do("click StartScreen.StartButton", "wait 4.9");
        Transform camera = Play.Object("Camera").transform;
        Vector3 before = camera.position;
        Assert.False(Play.Object("CellPhone").activeSelf);

        // By 5.1 s the camera is √5 from IntroPlayer, to three decimals. The dot of its forward
        // with that offset exceeding 0.999 × √5 means the angle's cosine is above 0.999, so it
        // looks at the player.
        play.Do("wait 0.2");
        Assert.NotEqual(before, camera.position);
        Vector3 toPlayer = Play.Object("IntroPlayer").transform.position - camera.position;
        Assert.Equal(System.MathF.Sqrt(5f), System.MathF.Sqrt(Vector3.Dot(toPlayer, toPlayer)), 3);
        Assert.True(Vector3.Dot(camera.forward, toPlayer) > 0.999f * System.MathF.Sqrt(5f));
        Assert.True(Play.Object("CellPhone").activeSelf);
        Assert.False(Play.Object("IntroPlayer").activeSelf);

        // The dialogue lasts 12 s.
        play.Do("wait 6.8");
        Assert.Equal(14, Play.Scene);
        play.Do("wait 0.2");
        Assert.Equal(1, Play.Scene);
    }

    [Fact]
    public void MenuOpensCreditsAndTheQuitPanelGoesBackAndQuits()
    {
        using Play play = new Play();
        play.ToMenu();
        play.Do("click MainMenuUIController.ToCreditsButton");
        Assert.True(Play.Active("CreditsPanel"));
        Assert.False(Play.Active("MainMenuPanel"));
        play.Do("click MainMenuUIController.BackFromCreditsButton");
        Assert.False(Play.Active("CreditsPanel"));
        Assert.True(Play.Active("MainMenuPanel"));

        play.Do("click MainMenuUIController.ToQuitButton");
        Assert.True(Play.Active("QuitPanel"));
        Assert.False(Play.Active("MainMenuPanel"));
        play.Do("click MainMenuUIController.BackFromQuitButton");
        Assert.False(Play.Active("QuitPanel"));
        Assert.True(Play.Active("MainMenuPanel"));

        // The command run is expected to report false once QuitGame is clicked.
        Assert.False(play.Do("click MainMenuUIController.QuitGame"));
    }

    [Fact]
    public void NewGameWithoutASaveOpensFloorOneFrozenUnderTheWelcomePanel()
    {
        using Play play = new Play();
        play.ToMenu();
        // With no save file, the Continue button is hidden after the first frame.
        play.Do("frame");
        Assert.False(Play.Active("ContinueButton"));
        // The new game opens scene 2 frozen under the welcome panel, so after a 1 s wait the timer
        // still reads 90.00.
        play.Do("click MainMenuUIController.StartNewGamePanelConfirm", "wait 1");
        Assert.Equal(2, Play.Scene);
        Assert.Equal(0f, Time.timeScale);
        Assert.True(Play.Active("WelcomePanel"));
        Assert.Equal("1", Play.Get<Text>("FloorText").text);
        Assert.Equal("90.00", Play.Get<Text>("TimerText").text);

        play.Do("click GameUIController.WelcomePanelContinueButton");
        Assert.False(Play.Active("WelcomePanel"));
        Assert.Equal(1f, Time.timeScale);
        Assert.True(Play.Get<Rigidbody>("Player").useGravity);
    }

    [Fact]
    public void NewGameOverASaveAsksFirstNoKeepsItAndYesDeletesIt()
    {
        using Play play = new Play();
        // A save with currentLevel 4 exists, so New Game asks first and stays on scene 1.
        File.WriteAllText(play.SaveFile, "{\"currentLevel\":4,\"hasSaved\":true}");
        play.ToMenu();
        play.Do("click MainMenuUIController.StartNewGamePanelConfirm");
        Assert.Equal(1, Play.Scene);
        Assert.True(Play.Active("NewGameConfirmPanel"));
        Assert.False(Play.Active("MainMenuPanel"));

        // No keeps the file. Yes, on a second try, deletes it and opens scene 2.
        play.Do("click MainMenuUIController.StartNewGameNo");
        Assert.False(Play.Active("NewGameConfirmPanel"));
        Assert.True(Play.Active("MainMenuPanel"));
        Assert.True(File.Exists(play.SaveFile));

        play.Do("click MainMenuUIController.StartNewGamePanelConfirm", "click MainMenuUIController.StartNewGameYes");
        Assert.False(File.Exists(play.SaveFile));
        Assert.Equal(2, Play.Scene);
    }

    [Fact]
    public void ContinueOpensTheFloorAfterTheSavedOneWithTheStatisticsBack()
    {
        using Play play = new Play();
        // Continue restores every counter. The play time goes on adding from the stored 100, hence
        // the ≥ check.
        File.WriteAllText(play.SaveFile, "{\"currentLevel\":4,\"hasSaved\":true,\"ResetCounter\":3,\"CaptureCounter\":2,"
            + "\"LampShadesWornCounter\":5,\"MicrowavesWornCounter\":6,\"PsychoticEpisodeCounter\":1,\"TotalTimePlayed\":100}");
        play.ToMenu();
        play.Do("frame");
        Assert.True(Play.Active("ContinueButton"));

        play.Do("click MainMenuUIController.ContinueButtonPressed");
        GameController game = GameController.gController;
        Assert.Equal(5, Play.Scene);
        Assert.Equal("4", Play.Get<Text>("FloorText").text);
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(3, game.ResetCounter);
        Assert.Equal(2, game.CaptureCounter);
        Assert.Equal(5, game.LampShadesWornCounter);
        Assert.Equal(6, game.MicrowavesWornCounter);
        Assert.Equal(1, game.PsychoticEpisodeCounter);
        Assert.True(game.TotalTimePlayed >= 100f);
    }

    /// <summary>
    /// Fails the test when the mixer has no exposed parameter by that name, and otherwise returns
    /// its value.
    /// </summary>
    static float Mixer(AudioMixer mixer, string parameter)
    {
        Assert.True(mixer.GetFloat(parameter, out float value));
        return value;
    }

    [Fact]
    public void OptionsSetTheMixersKeepThemForTheNextStartAndRestoreDefaults()
    {
        using Play play = new Play();
        play.ToMenu();
        play.Do("click MainMenuUIController.ToOptionsButton");
        Assert.True(Play.Active("OptionsPanel"));
        Assert.False(Play.Active("MainMenuPanel"));
        // Each slider value goes straight to its own mixer parameter.
        play.Do("slider MasterVolumeSlider -20", "slider MusicVolumeSlider -30", "slider SFXVolumeSlider -40");
        GameController game = GameController.gController;
        Assert.Equal(-20f, Mixer(game.MasterMixer, "MasterVolume"));
        Assert.Equal(-30f, Mixer(game.MusicMixer, "MusicVolume"));
        Assert.Equal(-40f, Mixer(game.SFXMixer, "SFXVolume"));

        play.Do("click GameController.ViewControlsButton");
        Assert.True(Play.Active("ViewControlsPanel"));
        Assert.False(Play.Active("OptionsPanel"));
        play.Do("click GameController.BackFromControlsButton", "click GameController.BackFromOptionsButton");
        Assert.False(Play.Active("ViewControlsPanel"));
        Assert.False(Play.Active("OptionsPanel"));
        Assert.True(Play.Active("MainMenuPanel"));

        // After a restart, the music slider shows −30 and the master mixer still −20, so the
        // settings outlive the restart.
        play.Restart();
        play.ToMenu();
        game = GameController.gController;
        Assert.Equal(-30f, game.MusicVolumeSlider.value);
        Assert.Equal(-20f, Mixer(game.MasterMixer, "MasterVolume"));

        // Restoring defaults sets all three mixers to −5.
        play.Do("click GameController.RestoreDefaultsButton");
        Assert.Equal(-5f, Mixer(game.MasterMixer, "MasterVolume"));
        Assert.Equal(-5f, Mixer(game.MusicMixer, "MusicVolume"));
        Assert.Equal(-5f, Mixer(game.SFXMixer, "SFXVolume"));

        // From the pause menu, going back leaves the main menu hidden.
        play.Do("click MainMenuUIController.StartNewGamePanelConfirm", "press Escape", "click GameController.ToOptionsButton");
        Assert.True(Play.Active("OptionsPanel"));
        play.Do("slider SFXVolumeSlider -10", "click GameController.BackFromOptionsButton");
        Assert.False(Play.Active("OptionsPanel"));
        Assert.False(Play.Active("MainMenuPanel"));
        Assert.True(Play.Active("PausePanel"));
        play.Restart();
        play.ToMenu();
        // The SFX value set from the pause menu also survives the restart.
        Assert.Equal(-10f, Mixer(GameController.gController.SFXMixer, "SFXVolume"));
    }

    [Fact]
    public void MusicIsTheMenuClipInTheMenuTheGameClipOnFloorsAndRestartsWhenItEnds()
    {
        using Play play = new Play();
        play.ToMenu();
        play.Do("frame");
        // The music plays from the GameController object's AudioSource, using the menu clip in the
        // menu.
        AudioSource music = Play.Get<AudioSource>("GameController");
        Assert.Equal("menu music", music.clip.name);
        Assert.True(music.isPlaying);

        // Starting a game switches that source to the game clip.
        play.Do("click MainMenuUIController.StartNewGamePanelConfirm", "frame");
        Assert.Equal("game music", music.clip.name);
        Assert.True(music.isPlaying);

        // The game clip lasts 90 s; time stands still under the welcome panel, sound does not.
        play.Do("wait 91");
        // After 91 s it is still playing the game clip, so the clip started over instead of
        // stopping.
        Assert.True(music.isPlaying);
        Assert.Equal("game music", music.clip.name);
    }
}
