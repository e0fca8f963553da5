/*
 * Builds each scene in code. Build picks a builder by build index, and each builder creates
 * GameObjects through Make and its helpers, adds the game's components and wires their references,
 * writing private serialized fields through Inspector. Several objects are shared between
 * components, such as panels held by both GameController and GameUIController, or one AudioSource
 * given to two scripts. Objects are created in the order their scripts should wake. Names and tags
 * match what the scripts look up by string, such as "Player", "Canvas (1)" and the tutorial panel
 * names.
 */
using System.Reflection;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

/// <summary>
/// Does the part of the scene files: makes each build index's objects, with the names, tags,
/// components and Inspector values that the scripts look for. Sound and art are blank placeholders.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Indices are checked as 0, 14, 1, 2 to 11, 12 and 13; any other index builds nothing and
    /// leaves the scene empty.
    /// </summary>
    public static void Build(int buildIndex)
    {
        if (buildIndex == 0)
        {
            StartScreenScene();
        }
        else if (buildIndex == 14)
        {
            IntroScene();
        }
        else if (buildIndex == 1)
        {
            MainMenuScene();
        }
        else if (buildIndex >= 2 && buildIndex <= 11)
        {
            // All ten floors share one layout; only index 2 adds the tutorial triggers.
            FloorScene(buildIndex);
        }
        else if (buildIndex == 12)
        {
            RoofScene();
        }
        else if (buildIndex == 13)
        {
            BonusLevelScene();
        }
    }

    static void StartScreenScene()
    {
        GameObject startScreen = Make("StartScreen");
        Sound(startScreen, "title music", 60f);
        startScreen.AddComponent<StartScreen>();
    }

    static void IntroScene()
    {
        GameObject camera = MainCamera(new Vector3(0, 1, 2));
        Sound(camera, "intro dialogue", 12f);
        GameObject player = Make("IntroPlayer");
        GameObject cellPhone = Make("CellPhone", active: false);

        Orbit orbit = camera.AddComponent<Orbit>();
        // Orbit receives the player twice, as a Transform and as a GameObject, through two
        // differently named fields.
        orbit.player = player.transform;
        orbit.Player = player;
        orbit.CellPhone = cellPhone;
    }

    static void MainMenuScene()
    {
        // Made in this order, so their Awake runs in this order too.
        GameObject controllerObject = Make("GameController");
        GameController controller = controllerObject.AddComponent<GameController>();
        // An AudioSource with no clip; Play on it leaves it not playing until a clip is assigned.
        Sound(controllerObject, null, 0f);
        controller.menuMusic = Clip("menu music", 60f);
        controller.gameMusic = Clip("game music", 90f);
        // Each mixer is a bare object known by name; Format prints that name with its parameters.
        controller.MasterMixer = new AudioMixer { name = "MasterMixer" };
        controller.MusicMixer = new AudioMixer { name = "MusicMixer" };
        controller.SFXMixer = new AudioMixer { name = "SFXMixer" };

        GameObject canvas = Make("Canvas (1)");
        GameUIController gameUI = canvas.AddComponent<GameUIController>();
        Sound(canvas, "ten second warning", 2f);
        Transform c = canvas.transform;
        // One panel object goes to both the UI and the GameController, so either can open or close
        // the same panel.
        gameUI.CaughtPanel = controller.CaughtPanel = Panel("CaughtPanel", c);
        gameUI.PausePanel = controller.PausePanel = Panel("PausePanel", c);
        gameUI.TimerPanel = Panel("TimerPanel", c);
        gameUI.TimerPanel.AddComponent<Animator>();
        gameUI.timerText = Make("TimerText", gameUI.TimerPanel.transform).AddComponent<Text>();
        gameUI.RadiationBarPanel = Panel("RadiationBarPanel", c);
        // Make's third positional argument is the tag, so RadBar is tagged RadBarFill.
        gameUI.radBar = Make("RadBar", gameUI.RadiationBarPanel.transform, "RadBarFill").AddComponent<Image>();
        gameUI.radBar.fillAmount = 0f;
        gameUI.RestartTextPanel = Panel("RestartTextPanel", c);
        gameUI.CurrentFloorPanel = Panel("CurrentFloorPanel", c);
        gameUI.currentFloorText = Make("FloorText", gameUI.CurrentFloorPanel.transform).AddComponent<Text>();
        gameUI.QuitConfirmPanel = Panel("QuitConfirmPanel", c);
        gameUI.AlarmPanel = Panel("AlarmPanel", c);
        gameUI.WelcomePanel = Panel("WelcomePanel", c);
        gameUI.CameraAnglePanel = Panel("CameraAnglePanel", c);
        gameUI.InteractableObjectsPanel = Panel("InteractableObjectsPanel", c);
        gameUI.LampPanel = Panel("LampPanel", c);
        gameUI.SwitchPanel = Panel("SwitchPanel", c);
        gameUI.RadiationPanel = Panel("RadiationPanel", c);
        gameUI.MicrowavePanel = Panel("MicrowavePanel", c);
        gameUI.SecurityGuardPanel = Panel("SecurityGuardPanel", c);
        controller.OptionsPanel = Panel("OptionsPanel", c);
        // Each slider's listener ignores the new value and calls the controller's handler.
        controller.MasterVolumeSlider = VolumeSlider("MasterVolumeSlider", controller.OptionsPanel, controller.ChangeMasterVolume);
        controller.MusicVolumeSlider = VolumeSlider("MusicVolumeSlider", controller.OptionsPanel, controller.ChangeBackgroundMusicVolume);
        controller.SFXVolumeSlider = VolumeSlider("SFXVolumeSlider", controller.OptionsPanel, controller.ChangeSFXVolume);
        controller.ViewControlsPanel = Panel("ViewControlsPanel", c);

        GameObject bonusCanvas = Make("Bonus Level Canvas");
        UIController bonusUI = bonusCanvas.AddComponent<UIController>();
        Sound(bonusCanvas, "fast music", 10f);
        Transform bc = bonusCanvas.transform;
        // The bonus canvas's explain, timer and progress panels are also handed to the main game
        // UI, so both controllers share them.
        bonusUI.ExplainPanel = gameUI.ExplainPanel = Panel("ExplainPanel", bc);
        bonusUI.WinPanel = Panel("WinPanel", bc);
        bonusUI.LosePanel = Panel("LosePanel", bc);
        bonusUI.BLTimerPanel = gameUI.BLTimerPanel = Panel("BL Timer Panel", bc);
        bonusUI.timerText = Make("BLTimerText", bonusUI.BLTimerPanel.transform).AddComponent<Text>();
        bonusUI.ProgressBarPanel = gameUI.ProgressBarPanel = Panel("Progress Bar Panel", bc);
        bonusUI.progressBar = Make("ProgressBar", bonusUI.ProgressBarPanel.transform).AddComponent<Image>();
        bonusUI.progressBar.fillAmount = 0f;

        GameObject menu = Make("MainMenu");
        MainMenuUIController mainMenu = menu.AddComponent<MainMenuUIController>();
        // MainMenuPanel is the only panel made active, so the menu is what shows first;
        // ContinueButton under it starts hidden.
        mainMenu.MainMenuPanel = controller.MainMenuPanel = Panel("MainMenuPanel", menu.transform, true);
        mainMenu.ContinueButton = Make("ContinueButton", mainMenu.MainMenuPanel.transform, active: false);
        mainMenu.CreditsPanel = Panel("CreditsPanel", menu.transform);
        mainMenu.QuitPanel = Panel("QuitPanel", menu.transform);
        mainMenu.NewGameConfirmPanel = Panel("NewGameConfirmPanel", menu.transform);

        // The "Player" tag is what TutorialPanelTrigger checks when something enters.
        GameObject player = Make("Player", tag: "Player");
        player.AddComponent<Rigidbody>();
        player.AddComponent<BoxCollider>();
        PlayerController playerController = player.AddComponent<PlayerController>();
        // The worn microwave and lamp shade are children of the player, each with its own short
        // sound.
        playerController.playersMicrowave = Make("WornMicrowave", player.transform);
        Sound(playerController.playersMicrowave, "microwave ding", 1f);
        playerController.playersLampShade = Make("WornLampShade", player.transform);
        Sound(playerController.playersLampShade, "lamp click", 1f);
        // The game UI and the bonus UI get the same player object.
        gameUI.player = bonusUI.normalPlayer = player;

        GameObject menuCamera = MainCamera(new Vector3(0, 2, -6));
        // MainCamera named it "Camera"; the new name tells it apart by name, and the kept
        // MainCamera tag still lets Camera.main find it while it is active.
        menuCamera.name = "MenuCamera";
    }

    static void FloorScene(int buildIndex)
    {
        // The four views turn -90 degrees each, all looking down into the office. CameraCycle
        // shows the walls and buildings of the view.
        GameObject cameraObject = MainCamera(Vector3.zero);
        CameraCycle cameraCycle = cameraObject.AddComponent<CameraCycle>();
        // Each yaw is 90 degrees less than the one before: 135, 45, 315 (that is -45), then 225
        // (-135).
        float[] yaws = { 135f, 45f, 315f, 225f };
        cameraCycle.CameraPositions = new Transform[4];
        for (int i = 0; i < 4; i++)
        {
            Transform view = Make("CameraPosition" + (i + 1)).transform;
            view.rotation = Quaternion.Euler(40f, yaws[i], 0);
            // Each view sits 10 units back along its own forward direction from (0, 8, 0), so all
            // four aim at that point from different sides.
            view.position = new Vector3(0, 8, 0) - view.forward * 10f;
            cameraCycle.CameraPositions[i] = view;
        }
        // The camera becomes a child of the first view and copies its pose, so it starts on view
        // 1.
        cameraObject.transform.parent = cameraCycle.CameraPositions[0];
        cameraObject.transform.position = cameraCycle.CameraPositions[0].position;
        cameraObject.transform.rotation = cameraCycle.CameraPositions[0].rotation;
        // All walls and building groups start inactive.
        cameraCycle.LeftFrontWall = Make("LeftFrontWall", active: false);
        cameraCycle.RightFrontWall = Make("RightFrontWall", active: false);
        cameraCycle.LeftBackWall = Make("LeftBackWall", active: false);
        cameraCycle.RightBackWall = Make("RightBackWall", active: false);
        cameraCycle.BackLeftBuildings = Make("BackLeftBuildings", active: false);
        cameraCycle.BackRightBuildings = Make("BackRightBuildings", active: false);
        cameraCycle.FrontLeftBuildings = Make("FrontLeftBuildings", active: false);
        cameraCycle.FrontRightBuildings = Make("FrontRightBuildings", active: false);

        Make("SecGuardSpawnPoint", tag: "SecGuardSpawnPoint").transform.position = new Vector3(-4, 0, -4);

        GameObject guard = Make("SecurityGuard", tag: "SecurityGuard");
        guard.transform.position = new Vector3(4, 0, 4);
        // The guard has gravity off, and its NavMeshAgent starts disabled.
        guard.AddComponent<Rigidbody>().useGravity = false;
        guard.AddComponent<BoxCollider>();
        guard.AddComponent<NavMeshAgent>().enabled = false;
        Sound(guard, "alarm", 3f);
        SecurityGuard securityGuard = guard.AddComponent<SecurityGuard>();
        // An empty tutorial list rather than null; index 2 replaces it below.
        securityGuard.tutorialPanels = new GameObject[0];

        GameObject elevatorSwitch = Make("Switch");
        elevatorSwitch.transform.position = new Vector3(3, 0, -3);
        ElevatorSwitch switchScript = elevatorSwitch.AddComponent<ElevatorSwitch>();
        Sound(elevatorSwitch, "switch click", 0.5f);
        elevatorSwitch.AddComponent<BoxCollider>();
        GameObject switchTop = Make("SwitchTop", elevatorSwitch.transform);
        switchTop.AddComponent<Renderer>();
        // switchTop and elevatorLight are private serialized fields and are set through Inspector.
        // Each child gets a Renderer, which starts with a white Material.
        Inspector(switchScript, "switchTop", switchTop);
        GameObject elevatorLight = Make("ElevatorLight", elevatorSwitch.transform);
        elevatorLight.AddComponent<Renderer>();
        Inspector(switchScript, "elevatorLight", elevatorLight);

        GameObject exitLift = Make("ExitLift");
        exitLift.transform.position = new Vector3(4, 0, -4);
        OpenElevatorDoors doors = exitLift.AddComponent<OpenElevatorDoors>();
        doors.leftAnim = Make("LeftDoor", exitLift.transform).AddComponent<Animator>();
        doors.rightAnim = Make("RightDoor", exitLift.transform).AddComponent<Animator>();
        doors.elevatorDoorSplit = Make("ExitSeam", exitLift.transform);
        Sound(exitLift, "doors opening", 2f);
        // The exit lift's collider starts disabled.
        exitLift.AddComponent<BoxCollider>().enabled = false;
        exitLift.AddComponent<LoadNextLevel>();

        GameObject entranceLift = Make("EntranceLift");
        entranceLift.transform.position = new Vector3(-5, 0, -5);
        Sound(entranceLift, "lift arrival", 2f);
        // The entrance seam starts inactive.
        entranceLift.AddComponent<EntranceElevator>().elevatorDoorSplit = Make("EntranceSeam", entranceLift.transform, active: false);

        GameObject radZone = Make("RadZone");
        radZone.transform.position = new Vector3(0, 0, 3);
        Sound(radZone, "geiger counter", 5f);
        radZone.AddComponent<BoxCollider>();
        radZone.AddComponent<IncreaseRadiation>();

        Make("Microwave", tag: "Microwave").AddComponent<BoxCollider>();
        Make("LampShade", tag: "LampShade").AddComponent<BoxCollider>();

        for (int i = 1; i <= 2; i++)
        {
            GameObject desk = Make("Desk" + i, tag: "Desk");
            // i = 1 gives x = -1 and i = 2 gives x = 1, so there is one desk on each side of the
            // middle.
            desk.transform.position = new Vector3(i * 2 - 3, 0, 0);
            desk.AddComponent<Rigidbody>();
            desk.AddComponent<BoxCollider>();
            desk.AddComponent<DeskMovement>();
        }

        Transform[] route = new Transform[3];
        for (int i = 0; i < 3; i++)
        {
            GameObject node = Make("Node" + (i + 1), tag: "PathNode");
            // Nodes sit at x = -3, 0 and 3 along z = 2, stored in route order.
            node.transform.position = new Vector3(-3 + i * 3, 0, 2);
            node.AddComponent<BoxCollider>();
            route[i] = node.transform;
        }
        GameObject worker = Make("Worker");
        worker.AddComponent<BoxCollider>();
        worker.AddComponent<NavMeshAgent>();
        // The route array and the radiation zone object go into private fields; each value's type
        // must fit its field, or SetValue throws.
        Inspector(worker.AddComponent<OfficeWorkerDataModel>(), "myPathNodes", route);
        Inspector(worker.AddComponent<OfficeWorkerStateMachine>(), "radArea", radZone);

        if (buildIndex == 2)
        {
            // Each name matches a panel made in MainMenuScene under "Canvas (1)", where
            // TutorialPanelTrigger looks it up by that name.
            string[] panels = { "CameraAnglePanel", "InteractableObjectsPanel", "LampPanel", "SwitchPanel", "RadiationPanel", "MicrowavePanel", "SecurityGuardPanel" };
            securityGuard.tutorialPanels = new GameObject[panels.Length];
            for (int i = 0; i < panels.Length; i++)
            {
                // Replace turns "Panel" into "Tutorial": CameraAnglePanel becomes the object
                // CameraAngleTutorial.
                GameObject trigger = Make(panels[i].Replace("Panel", "Tutorial"));
                trigger.AddComponent<BoxCollider>();
                Inspector(trigger.AddComponent<TutorialPanelTrigger>(), "panelName", panels[i]);
                // The guard holds the triggers in the same order as the panel names.
                securityGuard.tutorialPanels[i] = trigger;
            }
        }
    }

    static void RoofScene()
    {
        MainCamera(new Vector3(0, 3, -8));

        GameObject roof = Make("Roof");
        PlayerStartExplode explode = roof.AddComponent<PlayerStartExplode>();
        // Sound returns the AudioSource it added; the same source is handed to C4Script below, so
        // both scripts play and stop one sound.
        explode.chargeSound = Sound(roof, "charge placed", 2f);
        // Explosions starts inactive and has its own sound.
        explode.Explosions = Make("Explosions", roof.transform, active: false);
        Sound(explode.Explosions, "explosion", 4f);
        explode.CellTower = Make("CellTower", roof.transform);
        explode.C4 = Make("C4", roof.transform);
        // RoofWinPanel is a child of Roof and starts inactive; it is a different object from the
        // bonus canvas's WinPanel.
        explode.WinPanel = Make("RoofWinPanel", roof.transform, active: false);

        GameObject roofPlayer = Make("RoofPlayer");
        C4Script c4 = roofPlayer.AddComponent<C4Script>();
        c4.PlayerAnim = roofPlayer.AddComponent<Animator>();
        c4.chargeSound = explode.chargeSound;
    }

    static void BonusLevelScene()
    {
        // The follow script sits on the camera, which starts at x = -20 like BLPlayer.
        MainCamera(new Vector3(-20, 6, -10)).AddComponent<BonusLevelCameraFollow>();
        Make("SecGuardSpawnPoint", tag: "SecGuardSpawnPoint").transform.position = new Vector3(0, -10, 0);

        GameObject player = Make("BLPlayer", tag: "BLPlayer");
        player.transform.position = new Vector3(-20, 0, 0);
        // The player's AudioSource starts without a clip.
        Sound(player, null, 0f);
        player.AddComponent<BoxCollider>();
        // gruntSounds is a private field holding three half-second clips.
        Inspector(player.AddComponent<BonusLevelPlayerController>(), "gruntSounds",
            new[] { Clip("grunt 1", 0.5f), Clip("grunt 2", 0.5f), Clip("grunt 3", 0.5f) });

        for (int i = 1; i <= 3; i++)
        {
            GameObject pedestrian = Make("Pedestrian" + i, tag: "Pedestrian");
            // Pedestrians stand at x = -10, 0 and 10, between the player at -20 and the win
            // trigger at 21.
            pedestrian.transform.position = new Vector3(i * 10 - 20, 0, 0);
            pedestrian.AddComponent<BoxCollider>();
            pedestrian.AddComponent<PedestrianDataModel>();
            pedestrian.AddComponent<PedestrianStateMachine>();
            SpeechBubble speechBubble = pedestrian.AddComponent<SpeechBubble>();
            // Each bubble is a child of its pedestrian and starts inactive.
            speechBubble.bubble = Make("Bubble" + i, pedestrian.transform, active: false);
            // Disabled only after bubble is set, because SpeechBubble's OnDisable calls
            // bubble.SetActive.
            speechBubble.enabled = false;
        }

        // Both walls are tagged Wall and get colliders.
        Make("NorthWall", tag: "Wall").AddComponent<BoxCollider>();
        Make("SouthWall", tag: "Wall").AddComponent<BoxCollider>();

        GameObject winTrigger = Make("WinTrigger");
        winTrigger.transform.position = new Vector3(21, 0, 0);
        winTrigger.AddComponent<BoxCollider>();
        winTrigger.AddComponent<WinTrigger>();
    }

    static GameObject Make(string name, Transform parent = null, string tag = "Untagged", bool active = true)
    {
        GameObject o = new GameObject(name);
        o.tag = tag;
        // With no parent given, the object sits at the root.
        o.transform.parent = parent;
        o.SetActive(active);
        return o;
    }

    static GameObject Panel(string name, Transform canvas, bool active = false)
    {
        // Unlike Make, Panel defaults to inactive.
        return Make(name, canvas, active: active);
    }

    static GameObject MainCamera(Vector3 position)
    {
        // Every camera is named Camera and tagged MainCamera, the tag Camera.main looks for.
        GameObject camera = Make("Camera", tag: "MainCamera");
        camera.AddComponent<Camera>();
        camera.transform.position = position;
        return camera;
    }

    static Slider VolumeSlider(string name, GameObject panel, System.Action handler)
    {
        Slider slider = Make(name, panel.transform).AddComponent<Slider>();
        // The starting value is set before the listener is added, so it never calls the handler.
        slider.value = -5f;
        slider.onValueChanged.AddListener(value => handler());
        return slider;
    }

    static AudioClip Clip(string name, float seconds)
    {
        // 44100 samples a second on one channel, so the clip's length comes back as the seconds
        // given: 2 seconds makes 88200 samples and length 2. The cast drops any fraction of a
        // sample.
        return AudioClip.Create(name, (int)(seconds * 44100), 1, 44100, false);
    }

    static AudioSource Sound(GameObject o, string clip, float seconds)
    {
        AudioSource source = o.AddComponent<AudioSource>();
        // A null clip name leaves the source without a clip.
        if (clip != null)
        {
            source.clip = Clip(clip, seconds);
        }
        return source;
    }

    /// <summary>
    /// Sets a private [SerializeField] field, as the Inspector does.
    /// </summary>
    static void Inspector(Component script, string field, object value)
    {
        // The field is looked up by name among the script type's non-public instance fields; a
        // wrong name makes GetField return null, and the call then throws.
        script.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(script, value);
    }
}
