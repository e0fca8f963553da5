/*
 * Drives the street bonus level and the roof through scripted play commands. After each step it
 * checks the panels, timers, time scale, physics flags and audio that the step leaves behind. The
 * bonus tests start the level with the explain panel's button. They then win by touching the
 * trigger, or lose by outlasting the 60 s limit. Either way, a continue button returns to scene 2.
 * The roof test climbs from scene 11 and then fires the charge and explosion steps by direct
 * clicks.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The street bonus level, its player and pedestrians, and the roof.
/// </summary>
public class BonusAndRoofTests
{
    /// <summary>
    /// Looked up again on every access instead of being stored, so no reference outlives a scene
    /// load.
    /// </summary>
    static UIController BonusUI
    {
        get { return Play.Get<UIController>("Bonus Level Canvas"); }
    }

    [Fact]
    public void BonusLevelStartsRunsSixtySecondsAndALossGoesBackToTheFloor()
    {
        using Play play = new Play();
        play.ToBonusLevel();
        play.Do("click UIController.StartLevel");
        Assert.False(Play.Active("ExplainPanel"));
        Assert.Equal(1f, Time.timeScale);
        Assert.False(Play.Get<Rigidbody>("Player").useGravity);

        play.Do("wait 49.9");
        // 60 − 49.9 leaves 10.1 s on the clock, compared to one decimal, with the level music
        // still playing.
        Assert.Equal(10.1f, BonusUI.BLGameTimer, 1);
        Assert.True(Play.Get<AudioSource>("Bonus Level Canvas").isPlaying);
        Assert.False(Play.Active("LosePanel"));

        // 49.9 + 10.2 = 60.1 s passes the 60 s limit. The loss shows its panel, hides the progress
        // bar, prints 0.00, deactivates the pedestrians and stops time.
        play.Do("wait 10.2");
        Assert.True(Play.Active("LosePanel"));
        Assert.False(Play.Active("Progress Bar Panel"));
        Assert.Equal("0.00", Play.Get<Text>("BLTimerText").text);
        Assert.False(Play.Active("Pedestrian1"));
        Assert.Equal(0f, Time.timeScale);

        play.Do("click UIController.LoseContinueButton");
        Assert.Equal(2, Play.Scene);
        Assert.False(Play.Active("LosePanel"));
        Assert.False(Play.Active("BL Timer Panel"));
        Assert.True(Play.Get<Rigidbody>("Player").useGravity);
    }

    [Fact]
    public void WinTriggerWinsTheBonusLevelWhichIsThenNeverLostAndGoesBack()
    {
        using Play play = new Play();
        play.ToBonusLevel();
        // Touching WinTrigger right after the start wins at once: win panel on, timer panel and
        // pedestrians off, time stopped.
        play.Do("click UIController.StartLevel", "touch BLPlayer WinTrigger");
        Assert.True(Play.Active("WinPanel"));
        Assert.False(Play.Active("BL Timer Panel"));
        Assert.False(Play.Active("Pedestrian2"));
        Assert.Equal(0f, Time.timeScale);

        // Even with time running again, the won level does not run out.
        play.Do("click GameUIController.ResumeButton", "wait 61");
        // 61 s is past the limit, yet no loss panel appears once the level is won.
        Assert.False(Play.Active("LosePanel"));

        play.Do("click UIController.WinContinueButton");
        Assert.Equal(2, Play.Scene);
        Assert.False(Play.Active("WinPanel"));
    }

    [Fact]
    public void ContactsMadeWhileTimeIsStoppedWaitUntilItRuns()
    {
        using Play play = new Play();
        play.ToMenu();
        // The new game starts frozen under the welcome panel, so this tutorial contact and the
        // lift ride that follows happen while time is stopped.
        play.Do("click MainMenuUIController.StartNewGamePanelConfirm", "touch Player CameraAngleTutorial");
        play.FlipSwitchAndTakeLift();
        // The lift ride has no effect yet: still scene 2, no save file written, and no tutorial
        // panel open.
        Assert.Equal(2, Play.Scene);
        Assert.False(System.IO.File.Exists(play.SaveFile));
        Assert.False(Play.Active("CameraAnglePanel"));
        play.Do("click GameUIController.WelcomePanelContinueButton");
        // Once the welcome panel closes and time runs, the earlier contact takes effect and opens
        // its panel.
        Assert.True(Play.Active("CameraAnglePanel"));

        // After a loss, time never runs again in the bonus level, so the win trigger does nothing.
        play.Do("click GameUIController.CameraAngleContinueButton", "touch Player RadZone", "wait 3",
            "click UIController.StartLevel", "wait 60.1", "touch BLPlayer WinTrigger");
        // 60.1 s passes the limit, so the loss stands, and the later WinTrigger touch shows no win
        // panel.
        Assert.True(Play.Active("LosePanel"));
        Assert.False(Play.Active("WinPanel"));
        play.Do("click UIController.LoseContinueButton");
        Assert.Equal(2, Play.Scene);
        Assert.False(Play.Active("WinPanel"));
    }

    [Fact]
    public void BonusPlayerMovesIsStunnedShakesTheCameraAndFillsTheProgressBar()
    {
        using Play play = new Play();
        play.ToBonusLevel();
        Transform player = Play.Object("BLPlayer").transform;
        Transform camera = Play.Object("Camera").transform;
        // Holding W for 1 s at 1.3 units per second moves the player 1.3 along z, facing yaw 0.
        play.Do("click UIController.StartLevel", "hold W", "wait 1", "release W");
        Assert.Equal(1.3f, player.position.z, 2);
        Assert.Equal(0f, player.eulerAngles.y, 2);

        // A single frame of D turns the player to yaw 90 and starts it along x past −20, where the
        // bar starts.
        play.Do("press D", "frame");
        Assert.Equal(90f, player.eulerAngles.y, 2);
        Assert.True(player.position.x > -20f);
        Assert.Equal(player.position.x, camera.position.x);
        // Bar fill is (x + 20) / 41: x = −20 gives 0, x = 0.5 gives 20.5 / 41 = 0.5, and x = 21
        // gives 1. The camera tracks the player's x exactly.
        Assert.Equal((player.position.x + 20f) / 41f, Play.Get<Image>("ProgressBar").fillAmount, 4);

        // Bumping a pedestrian stuns the player: the camera shakes, a grunt clip plays and
        // moveSpeed drops to 0.
        play.Do("bump BLPlayer Pedestrian1");
        BonusLevelCameraFollow follow = Play.Get<BonusLevelCameraFollow>("Camera");
        Assert.True(follow.Shaking);
        Assert.StartsWith("grunt", Play.Get<AudioSource>("BLPlayer").clip.name);
        Assert.True(Play.Get<AudioSource>("BLPlayer").isPlaying);
        Assert.Equal(0f, Play.Get<BonusLevelPlayerController>("BLPlayer").moveSpeed);
        Vector3 start = player.position;
        float facing = player.eulerAngles.y;
        // While stunned, W still turns the player but moves it nowhere, and the shake is over
        // within that second.
        play.Do("hold W", "wait 1", "release W");
        Assert.Equal(start, player.position);
        Assert.NotEqual(facing, player.eulerAngles.y);
        Assert.False(follow.Shaking);

        // Three seconds after the bump, moveSpeed is back to 1.3 and the facing back to yaw 90.
        play.Do("wait 2");
        Assert.Equal(1.3f, Play.Get<BonusLevelPlayerController>("BLPlayer").moveSpeed);
        Assert.Equal(90f, player.eulerAngles.y, 2);

        // Once the stun is over, D moves the player towards the win trigger and fills the bar.
        start = player.position;
        float filled = Play.Get<Image>("ProgressBar").fillAmount;
        play.Do("hold D", "wait 1", "release D");
        // One second of D at 1.3 adds 1.3 to x and leaves z unchanged to four decimals.
        Assert.Equal(start.x + 1.3f, player.position.x, 2);
        Assert.Equal(start.z, player.position.z, 4);
        Assert.True(Play.Get<Image>("ProgressBar").fillAmount > filled);
    }

    /// <summary>
    /// Compares yaw angles around the circle, with 0.01° of tolerance, and names the pedestrian and
    /// its yaw on failure.
    /// </summary>
    static void AssertFacing(float expected, Transform pedestrian)
    {
        // C# % keeps the sign of its left operand, so adding 540 makes the value positive before
        // wrapping into −180..180. For expected 10 and actual 350: −340 % 360 = −340, +540 = 200,
        // % 360 = 200, −180 = 20° off. For expected 370 and actual 10 the result is 0.
        float off = ((expected - pedestrian.eulerAngles.y) % 360f + 540f) % 360f - 180f;
        Assert.True(System.Math.Abs(off) < 0.01f, pedestrian.name + " faces " + pedestrian.eulerAngles.y);
    }

    [Fact]
    public void PedestriansWanderTurnOnHitsAndShowAThinkingBubble()
    {
        using Play play = new Play();
        play.ToBonusLevel();
        // A pedestrian first turns by itself after a pause of more than 1 s, so for these few
        // frames nothing but the hits turns them.
        play.Do("click UIController.StartLevel");
        Transform first = Play.Object("Pedestrian1").transform;
        float facing = first.eulerAngles.y;
        // A wall bump turns a pedestrian 180°. A player bump turns it another 180°, and a
        // pedestrian-to-pedestrian bump turns both.
        play.Do("bump Pedestrian1 NorthWall");
        AssertFacing(facing + 180f, first);
        play.Do("bump BLPlayer Pedestrian1");
        AssertFacing(facing, first);
        Transform second = Play.Object("Pedestrian2").transform;
        float secondFacing = second.eulerAngles.y;
        play.Do("bump Pedestrian1 Pedestrian2");
        AssertFacing(facing + 180f, first);
        AssertFacing(secondFacing + 180f, second);

        Transform third = Play.Object("Pedestrian3").transform;
        Vector3 start = third.position;
        play.Do("wait 1");
        Vector3 walked = third.position - start;
        // The distance walked in 1 s is 1 unit to one decimal, so pedestrians walk at one unit per
        // second.
        Assert.Equal(1f, System.MathF.Sqrt(Vector3.Dot(walked, walked)), 1);

        float shown = Play.Get<PedestrianDataModel>("Pedestrian3").GetMessageDisplayTime();
        Assert.False(Play.Active("Bubble3"));
        // One second has already passed, so waiting shown − 0.9 lands 0.1 s after the display
        // time; for shown = 4 that is 1 + 3.1 = 4.1 s. The invariant culture keeps the decimal
        // point a dot in the command text.
        play.Do("wait " + (shown - 0.9f).ToString(System.Globalization.CultureInfo.InvariantCulture));
        Assert.True(Play.Get<SpeechBubble>("Pedestrian3").enabled);
        Assert.True(Play.Active("Bubble3"));
        // After a further full display time, the bubble is gone again.
        play.Do("wait " + shown.ToString(System.Globalization.CultureInfo.InvariantCulture));
        Assert.False(Play.Active("Bubble3"));
    }

    [Fact]
    public void RoofDeletesTheSaveHidesThePlayerAndTheC4BlowsUpTheTower()
    {
        using Play play = new Play();
        // Scene 11's lift reaches scene 12, the roof. There the save file is deleted, the floor
        // player is inactive and the floor text reads Roof.
        play.ContinueTo(11);
        play.FlipSwitchAndTakeLift();
        Assert.Equal(12, Play.Scene);
        Assert.False(System.IO.File.Exists(play.SaveFile));
        Assert.False(Play.Active("Player"));
        Assert.Equal("Roof", Play.Get<Text>("FloorText").text);

        // The roof object's AudioSource carries the charge sound. MakePlayerRun sets the
        // ChargePlaced animator flag, the sound is over within 2 s, and PlayerStartExplode can
        // play it again.
        play.Do("click C4Script.PlayChargeSound");
        AudioSource charge = Play.Get<AudioSource>("Roof");
        Assert.True(charge.isPlaying);
        play.Do("click C4Script.MakePlayerRun");
        Assert.True((bool)Play.Get<Animator>("RoofPlayer").parameters["ChargePlaced"]);
        play.Do("wait 2");
        Assert.False(charge.isPlaying);
        play.Do("click PlayerStartExplode.PlayChargeSound");
        Assert.True(charge.isPlaying);

        GameObject explosions = Play.Object("Explosions");
        // Starting the explosions activates them with sound and removes the tower and the C4, so
        // both lookups return null.
        play.Do("click PlayerStartExplode.StartExplosions");
        Assert.True(explosions.activeSelf);
        Assert.True(explosions.GetComponent<AudioSource>().isPlaying);
        Assert.Null(Play.Object("CellTower"));
        Assert.Null(Play.Object("C4"));

        // A destroyed Unity object converts to false, so the explosions are gone within 4.9 s. The
        // win panel appears between 4.9 and 5.1 s.
        play.Do("wait 4.9");
        Assert.False(explosions);
        Assert.False(Play.Active("RoofWinPanel"));
        play.Do("wait 0.2");
        Assert.True(Play.Active("RoofWinPanel"));
    }
}
