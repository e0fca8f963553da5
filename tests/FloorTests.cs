/*
 * Exercises the office floors through scripted input. It covers the HUD countdown from 90 s,
 * movement relative to the camera, the four-view camera cycle, the guard released at zero, R
 * restarts, pause, worn items, the radiation bar, lifts, the patrolling worker, desks and tutorial
 * triggers. Floor 1 is scene 2, and ContinueTo opens later scenes, whose floor text is the scene
 * number minus one. Shared state is read through the statics GameUIController.gUIController and
 * GameController.gController, whose counters carry across a reload. The save file is written by
 * the exit lift.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The floors' HUD, player, camera, guard, restart, pause, worn items, radiation,
/// lifts, office worker, desks and the floor-1 tutorial.
/// </summary>
public class FloorTests
{
    /// <summary>
    /// Returns whatever the static holds at the moment of access, so uses after a reload see its
    /// value then.
    /// </summary>
    static GameUIController UI
    {
        get { return GameUIController.gUIController; }
    }

    /// <summary>
    /// The ten-second warning is the bool parameter 10Seconds on the timer panel's Animator.
    /// </summary>
    static bool TenSeconds()
    {
        return (bool)Play.Get<Animator>("TimerPanel").parameters["10Seconds"];
    }

    [Fact]
    public void HudCountsDownFromNinetyWarnsAtTenSecondsAndReleasesTheGuardAtZero()
    {
        using Play play = new Play();
        play.ToFloor1();
        Assert.Equal("1", Play.Get<Text>("FloorText").text);
        Assert.True(Play.Active("TimerPanel"));
        Assert.True(Play.Active("RadiationBarPanel"));

        // 90 − 79 leaves 11 s, compared to one decimal. No warning, alarm or guard is active yet.
        play.Do("wait 79");
        Assert.Equal(11f, UI.gameTimer, 1);
        Assert.False(TenSeconds());
        Assert.False(Play.Get<AudioSource>("Canvas (1)").isPlaying);
        Assert.False(Play.Get<NavMeshAgent>("SecurityGuard").enabled);

        // At 79.6 s, with about 10.4 s left, the warning flag and the canvas alarm are on.
        play.Do("wait 0.6");
        Assert.True(TenSeconds());
        Assert.True(Play.Get<AudioSource>("Canvas (1)").isPlaying);

        // 90.1 s in total runs the clock out: 0.00 shown, the warning off again, and the guard's
        // agent, gravity and sound switched on.
        play.Do("wait 10.5");
        Assert.Equal("0.00", Play.Get<Text>("TimerText").text);
        Assert.False(TenSeconds());
        Assert.True(Play.Get<NavMeshAgent>("SecurityGuard").enabled);
        Assert.True(Play.Get<Rigidbody>("SecurityGuard").useGravity);
        Assert.True(Play.Get<AudioSource>("SecurityGuard").isPlaying);
    }

    /// <summary>
    /// Checks only the horizontal plane: 1 s of input at 1.2 units per second along the camera's
    /// right vector. If right were (0.6, 0, 0.8), x would grow by 0.72 and z by 0.96.
    /// </summary>
    static void AssertMovedAlongCameraRight(Vector3 from, Vector3 to)
    {
        Vector3 right = Camera.main.transform.right * 1.2f;
        Assert.Equal(from.x + right.x, to.x, 2);
        Assert.Equal(from.z + right.z, to.z, 2);
    }

    [Fact]
    public void PlayerMovesWithTheCameraAndFacesPerViewAndKey()
    {
        using Play play = new Play();
        play.ToFloor1();
        Transform player = Play.Object("Player").transform;
        Vector3 start = player.position;
        play.Do("hold D", "wait 1", "release D");
        AssertMovedAlongCameraRight(start, player.position);
        // In the first view, D faces yaw 225 and W with A for one frame faces 90.
        Assert.Equal(225f, player.eulerAngles.y, 2);

        play.Do("hold W", "hold A", "frame", "release W", "release A");
        Assert.Equal(90f, player.eulerAngles.y, 2);

        // Tab turns the camera from yaw 135 to 45. RightArrow then moves like D, and its facing of
        // 135 is 90° back from 225, in step with the camera.
        play.Do("press Tab");
        start = player.position;
        play.Do("hold RightArrow", "wait 1", "release RightArrow");
        AssertMovedAlongCameraRight(start, player.position);
        Assert.Equal(135f, player.eulerAngles.y, 2);
    }

    /// <summary>
    /// Each of the eight walls and building groups must be active exactly when it is named. &gt;=
    /// binds before ==, so "listed" is compared with "active", and a failure reports the name.
    /// </summary>
    static void AssertShown(params string[] names)
    {
        string[] all = { "LeftFrontWall", "RightFrontWall", "LeftBackWall", "RightBackWall",
            "BackLeftBuildings", "BackRightBuildings", "FrontLeftBuildings", "FrontRightBuildings" };
        foreach (string name in all)
        {
            Assert.True(System.Array.IndexOf(names, name) >= 0 == Play.Active(name), name);
        }
    }

    [Fact]
    public void TabCyclesTheCameraWallsAndBuildings()
    {
        using Play play = new Play();
        play.ToFloor1();
        Transform camera = Play.Object("Camera").transform;
        // The first view, at yaw 135, shows the back walls and back buildings.
        AssertShown("LeftBackWall", "RightBackWall", "BackLeftBuildings", "BackRightBuildings");

        // The second view sits at CameraPosition2 with yaw 45 and shows the left side.
        play.Do("press Tab");
        Assert.Equal(Play.Object("CameraPosition2").transform.position, camera.position);
        Assert.Equal(45f, camera.eulerAngles.y, 2);
        AssertShown("LeftBackWall", "LeftFrontWall", "BackLeftBuildings", "FrontLeftBuildings");

        // The third view shows the front side.
        play.Do("press Tab");
        AssertShown("LeftFrontWall", "RightFrontWall", "FrontLeftBuildings", "FrontRightBuildings");

        // The fourth view, at yaw 225, shows the right side.
        play.Do("press Tab");
        Assert.Equal(225f, camera.eulerAngles.y, 2);
        AssertShown("RightFrontWall", "RightBackWall", "BackRightBuildings", "FrontRightBuildings");

        // A fifth press wraps back to view 1 at yaw 135 with cameraNumber 1, so there are four
        // views.
        play.Do("press Tab");
        Assert.Equal(135f, camera.eulerAngles.y, 2);
        Assert.Equal(1, Play.Get<CameraCycle>("Camera").cameraNumber);
        AssertShown("LeftBackWall", "RightBackWall", "BackLeftBuildings", "BackRightBuildings");
    }

    [Fact]
    public void GuardChasesAndCatchesThePlayerAndTheFloorRestarts()
    {
        using Play play = new Play();
        play.ToFloor1();
        // The clock frees the guard at 90 s. After 0.5 s of the player moving, the agent's
        // destination equals the player's current position exactly.
        play.Do("wait 90", "hold D", "wait 0.5", "release D");
        NavMeshAgent agent = Play.Get<NavMeshAgent>("SecurityGuard");
        Assert.Equal(Play.Object("Player").transform.position, agent.destination);

        // The catch stops time, opens the caught panel, silences the guard, counts one capture and
        // sets playerCaught.
        play.Do("touch SecurityGuard Player");
        Assert.Equal(0f, Time.timeScale);
        Assert.True(Play.Active("CaughtPanel"));
        Assert.False(Play.Get<AudioSource>("SecurityGuard").isPlaying);
        Assert.Equal(1, GameController.gController.CaptureCounter);
        Assert.True(Play.Get<SecurityGuard>("SecurityGuard").playerCaught);

        // Restarting reloads scene 2. The old agent is destroyed and so converts to false, the new
        // guard is idle and the timer is exactly 90.
        play.Do("click GameUIController.RestartAfterCapture");
        Assert.False(Play.Active("CaughtPanel"));
        Assert.Equal(2, Play.Scene);
        Assert.False(agent);
        Assert.False(Play.Get<NavMeshAgent>("SecurityGuard").enabled);
        Assert.Equal(90f, UI.gameTimer);
    }

    [Fact]
    public void RestartKeyReloadsTheFloorAndCountsIt()
    {
        using Play play = new Play();
        // On scene 3, R after 1 s of walking reloads the scene. The old switch is destroyed, the
        // player stands at SecGuardSpawnPoint, one reset is counted and the clock shows about 90.
        play.ContinueTo(3);
        GameObject oldSwitch = Play.Object("Switch");
        play.Do("hold W", "wait 1", "release W", "press R");
        Assert.Equal(3, Play.Scene);
        Assert.False(oldSwitch);
        Assert.Equal(Play.Object("SecGuardSpawnPoint").transform.position, Play.Object("Player").transform.position);
        Assert.Equal(1, GameController.gController.ResetCounter);
        Assert.Equal(90f, UI.gameTimer, 1);
    }

    [Fact]
    public void RestartKeyIsIgnoredInTheMenuAndTheBonusLevel()
    {
        using Play play = new Play();
        play.ToMenu();
        GameObject menuCamera = Play.Object("MenuCamera");
        // In the menu, R leaves the menu camera alive and counts nothing.
        play.Do("press R");
        Assert.True(menuCamera);
        Assert.Equal(0, GameController.gController.ResetCounter);

        // Three seconds in the radiation zone fill the bar, at 0.35 per second, and open the bonus
        // level.
        play.Do("click MainMenuUIController.StartNewGamePanelConfirm", "click GameUIController.WelcomePanelContinueButton",
            "touch Player RadZone", "wait 3");
        GameObject bonusPlayer = Play.Object("BLPlayer");
        // R in the bonus level keeps scene 13 and its player, and the reset counter stays 0.
        play.Do("click UIController.StartLevel", "press R");
        Assert.Equal(13, Play.Scene);
        Assert.True(bonusPlayer);
        Assert.Equal(0, GameController.gController.ResetCounter);
    }

    [Fact]
    public void PauseStopsTimeResumesAndAsksBeforeQuitting()
    {
        using Play play = new Play();
        play.ToFloor1();
        // Escape stops time, so a 1 s wait leaves the countdown unchanged.
        play.Do("press Escape");
        float timer = UI.gameTimer;
        play.Do("wait 1");
        Assert.Equal(0f, Time.timeScale);
        Assert.True(Play.Active("PausePanel"));
        Assert.Equal(timer, UI.gameTimer);

        play.Do("click GameUIController.ToPauseQuitButton");
        Assert.True(Play.Active("QuitConfirmPanel"));
        play.Do("click GameUIController.BackFromQuitButton");
        Assert.False(Play.Active("QuitConfirmPanel"));

        // Resuming restores a time scale of 1, and the countdown then runs below its paused value.
        play.Do("click GameUIController.ResumeButton");
        Assert.Equal(1f, Time.timeScale);
        Assert.False(Play.Active("PausePanel"));
        Assert.True(UI.gameTimer < timer);

        // The command run is expected to report false once QuitGame is clicked from the pause
        // menu.
        Assert.False(play.Do("press Escape", "click GameUIController.ToPauseQuitButton", "click GameUIController.QuitGame"));
    }

    [Fact]
    public void MicrowaveLowersTheBarLampshadeAddsTimeOneWornAtATime()
    {
        using Play play = new Play();
        play.ToFloor1();
        // 1.5 s in the zone at 0.35 per second fills the bar to about 0.525.
        play.Do("touch Player RadZone", "wait 1.5", "part Player RadZone");
        float bar = UI.radBar.fillAmount;

        // Wearing the microwave takes 0.4 off, about 0.525 → 0.125. The worn copy appears with its
        // sound, one wear is counted and the pickup is removed.
        play.Do("touch Player Microwave", "press Space");
        Assert.Equal(bar - 0.4f, UI.radBar.fillAmount, 3);
        Assert.True(Play.Active("WornMicrowave"));
        Assert.True(Play.Get<AudioSource>("WornMicrowave").isPlaying);
        Assert.Equal(1, GameController.gController.MicrowavesWornCounter);
        Assert.Null(Play.Object("Microwave"));

        // Wearing the lampshade adds 15 s to the countdown, checked to three decimals. It replaces
        // the worn microwave, since only one item is worn at a time.
        play.Do("touch Player LampShade");
        float timer = UI.gameTimer;
        play.Do("press Space");
        Assert.Equal(timer + 15f - 0.02f, UI.gameTimer, 3);
        Assert.True(Play.Active("WornLampShade"));
        Assert.False(Play.Active("WornMicrowave"));
        Assert.Equal(1, GameController.gController.LampShadesWornCounter);
    }

    [Fact]
    public void WornItemsKeepTheBarAboveEmptyAndAddNoTimeOnceItRanOut()
    {
        using Play play = new Play();
        play.ToFloor1();
        // 0.5 s fills about 0.175, and the microwave's 0.4 would reach −0.225, so the bar stops at
        // exactly 0.
        play.Do("touch Player RadZone", "wait 0.5", "part Player RadZone", "touch Player Microwave", "press Space");
        Assert.Equal(0f, UI.radBar.fillAmount);

        // After 90 s the clock is at zero. The lampshade is still worn but adds no time, so 0.00
        // stays.
        play.Do("wait 90", "touch Player LampShade", "press Space");
        Assert.Equal("0.00", Play.Get<Text>("TimerText").text);
        Assert.True(Play.Active("WornLampShade"));
    }

    [Fact]
    public void RadiationZoneFillsTheBarAndAFullBarOpensTheBonusLevelOnce()
    {
        using Play play = new Play();
        play.ToFloor1();
        play.Do("touch Player RadZone", "wait 1");
        // One second in the zone fills 0.35, and the zone's sound plays only while the player is
        // inside.
        Assert.Equal(0.35f, UI.radBar.fillAmount, 2);
        Assert.True(Play.Get<AudioSource>("RadZone").isPlaying);
        play.Do("part Player RadZone");
        Assert.False(Play.Get<AudioSource>("RadZone").isPlaying);

        // Two more seconds would reach 0.35 + 0.70 = 1.05, so the bar is full. That opens scene 13
        // with the bar reset to 0, the explain panel shown and time stopped.
        play.Do("touch Player RadZone", "wait 2");
        Assert.Equal(13, Play.Scene);
        Assert.Equal(0f, UI.radBar.fillAmount);
        Assert.True(Play.Active("ExplainPanel"));
        Assert.Equal(0f, Time.timeScale);
        // One second later the counter still reads 1, so a full bar counts a single episode.
        play.Do("wait 1");
        Assert.Equal(1, GameController.gController.PsychoticEpisodeCounter);
    }

    [Fact]
    public void ExitLiftDoesNothingBeforeTheSwitch()
    {
        using Play play = new Play();
        play.ToFloor1();
        // Before the switch, the exit lift does nothing: scene 2 stays, no save is written, the
        // seam is shown and the lift is silent.
        play.Do("touch Player ExitLift", "wait 1");
        Assert.Equal(2, Play.Scene);
        Assert.False(File.Exists(play.SaveFile));
        Assert.True(Play.Active("ExitSeam"));
        Assert.False(Play.Get<AudioSource>("ExitLift").isPlaying);
    }

    [Fact]
    public void SwitchOpensTheLiftWhichClimbsAFloorAndSavesUpToTheRoof()
    {
        using Play play = new Play();
        play.ContinueTo(9);
        // The switch turns its top and the elevator light green, plays its sound, hides the exit
        // seam, sets PlayerNear on both doors and starts the lift sound.
        play.Do("touch Player Switch", "press Space");
        Assert.Equal(Color.green, Play.Get<Renderer>("SwitchTop").material.color);
        Assert.Equal(Color.green, Play.Get<Renderer>("ElevatorLight").material.color);
        Assert.True(Play.Get<AudioSource>("Switch").isPlaying);
        Assert.False(Play.Active("ExitSeam"));
        Assert.True((bool)Play.Get<Animator>("LeftDoor").parameters["PlayerNear"]);
        Assert.True((bool)Play.Get<Animator>("RightDoor").parameters["PlayerNear"]);
        Assert.True(Play.Get<AudioSource>("ExitLift").isPlaying);

        // The ride from scene 9 reaches scene 10, and the save's currentLevel is 9, the scene
        // left.
        play.Do("touch Player ExitLift");
        Assert.Equal(10, Play.Scene);
        Assert.Contains("\"currentLevel\":9,", File.ReadAllText(play.SaveFile));

        // Floor text is the scene number minus one, so scene 11 shows 10. From scene 11 the next
        // ride reaches the roof, scene 12.
        play.FlipSwitchAndTakeLift();
        Assert.Equal(11, Play.Scene);
        Assert.Equal("10", Play.Get<Text>("FloorText").text);
        play.FlipSwitchAndTakeLift();
        Assert.Equal(12, Play.Scene);
    }

    [Fact]
    public void EntranceLiftPlaysItsArrivalAndShowsItsSeam()
    {
        using Play play = new Play();
        play.ToFloor1();
        // The entrance lift sounds on load, and its seam stays hidden until ShowSplit runs.
        Assert.True(Play.Get<AudioSource>("EntranceLift").isPlaying);
        Assert.False(Play.Active("EntranceSeam"));
        play.Do("click EntranceElevator.ShowSplit");
        Assert.True(Play.Active("EntranceSeam"));
    }

    [Fact]
    public void OfficeWorkerPatrolsItsNodesInTurn()
    {
        using Play play = new Play();
        play.ToFloor1();
        // The worker heads for Node1. Touching each node sends it to the next, and Node3 wraps
        // back to Node1.
        NavMeshAgent agent = Play.Get<NavMeshAgent>("Worker");
        Assert.Equal(Play.Object("Node1").transform.position, agent.destination);
        play.Do("touch Worker Node1");
        Assert.Equal(Play.Object("Node2").transform.position, agent.destination);
        play.Do("touch Worker Node2", "touch Worker Node3");
        Assert.Equal(Play.Object("Node1").transform.position, agent.destination);
    }

    [Fact]
    public void DesksAreConstrainedByHitsAndThrownByTheGuard()
    {
        using Play play = new Play();
        play.ToFloor1();
        Rigidbody desk = Play.Get<Rigidbody>("Desk1");
        // Desks start with rotation and Y frozen. A player bump adds an X freeze, and parting
        // removes it again.
        RigidbodyConstraints flat = RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionY;
        Assert.Equal(flat, desk.constraints);

        play.Do("bump Player Desk1");
        Assert.Equal(flat | RigidbodyConstraints.FreezePositionX, desk.constraints);
        play.Do("part Player Desk1");
        Assert.Equal(flat, desk.constraints);

        // A guard bump frees every constraint, applies an upward force of 8000 and disables the
        // collider. The desk is destroyed within 3.1 s.
        play.Do("bump SecurityGuard Desk2");
        Rigidbody thrown = Play.Get<Rigidbody>("Desk2");
        Assert.Equal(RigidbodyConstraints.None, thrown.constraints);
        Assert.Equal(8000f, thrown.force.y);
        Assert.False(Play.Get<Collider>("Desk2").enabled);
        play.Do("wait 3.1");
        Assert.False(thrown);
    }

    [Fact]
    public void TutorialTriggersOpenTheirPanelsOnceWithTimeStopped()
    {
        using Play play = new Play();
        play.ToFloor1();
        // Each row holds a tutorial name and its continue button. The trigger is the name plus
        // Tutorial and the panel is the name plus Panel; for example, Lamp gives LampTutorial,
        // LampPanel and LampPanelContinueButton.
        string[,] panels =
        {
            { "CameraAngle", "CameraAngleContinueButton" },
            { "InteractableObjects", "InteractableObjectPanelContinueButton" },
            { "Lamp", "LampPanelContinueButton" },
            { "Switch", "SwitchPanelContinueButton" },
            { "Radiation", "RadiationPanelContinueButton" },
            { "Microwave", "MicrowavePanelContinueButton" },
            { "SecurityGuard", "SecurityGuardPanelContinueButton" },
        };
        // Every panel opens with time stopped, and its button closes it and restores a time scale
        // of 1.
        for (int i = 0; i < panels.GetLength(0); i++)
        {
            play.Do("touch Player " + panels[i, 0] + "Tutorial");
            Assert.True(Play.Active(panels[i, 0] + "Panel"));
            Assert.Equal(0f, Time.timeScale);
            play.Do("click GameUIController." + panels[i, 1]);
            Assert.False(Play.Active(panels[i, 0] + "Panel"));
            Assert.Equal(1f, Time.timeScale);
        }
        // After the seven panels, including the guard's, the guard's agent is enabled.
        Assert.True(Play.Get<NavMeshAgent>("SecurityGuard").enabled);

        // Leaving and re-entering LampTutorial opens nothing, so each tutorial panel opens only
        // once.
        play.Do("part Player LampTutorial", "touch Player LampTutorial");
        Assert.False(Play.Active("LampPanel"));
        Assert.Equal(1f, Time.timeScale);
    }
}
