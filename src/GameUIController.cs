/*
 * Runs the in-level HUD as a single persistent instance. After each scene load it sets the floor
 * label and the countdown, pushes the level number to GameController and the bonus-level
 * UIController, and moves the player to the tagged spawn point. Each frame it shows or hides the
 * HUD panels by scene and counts gameTimer down. It also starts the ten-second warning, wakes the
 * security guard at zero, and sends the player to scene 13 once the radiation bar is full. Most
 * button handlers close a panel and set timeScale back to 1.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameUIController : MonoBehaviour
{
    public static GameUIController gUIController;

    public GameObject CaughtPanel;
    public GameObject PausePanel;
    public GameObject TimerPanel;
    public GameObject RadiationBarPanel;
    public GameObject RestartTextPanel;
    public GameObject CurrentFloorPanel;
    public GameObject QuitConfirmPanel;
    public GameObject AlarmPanel;
    public bool alarmHasPlayed;

    public GameObject WelcomePanel;
    public GameObject CameraAnglePanel;
    public GameObject InteractableObjectsPanel;
    public GameObject LampPanel;
    public GameObject SwitchPanel;
    public GameObject RadiationPanel;
    public GameObject MicrowavePanel;
    public GameObject SecurityGuardPanel;

    public GameObject ExplainPanel;
    public GameObject BLTimerPanel;
    public GameObject ProgressBarPanel;


    public Text currentFloorText;
    public Image radBar;
    public Text timerText;

    public GameObject player;

    private GameObject secGuardSpawnPoint;
    private GameObject secGuard;

    public float gameTimer;
    private UIController BLUIController;




    /// <summary>
    /// Uses the same keep-first pattern as GameController. This instance has to survive loads,
    /// because its OnLevelWasLoaded is what sets up each level.
    /// </summary>
    private void Awake()
    {
        if(gUIController == null)
        {
            DontDestroyOnLoad(gameObject);
            gUIController = this;
        }
        else if(gUIController != this)
        {
            Destroy(gameObject);
            Debug.Log(this + " is destroyed");
        }
    }

    /// <summary>
    /// Unity calls this after each scene load. Outside scenes 1 and 12 it places the player at the
    /// SecGuardSpawnPoint object and caches the guard for Update. FindWithTag returns null when no
    /// object has the tag, so those scenes need the SecGuardSpawnPoint, Player and SecurityGuard
    /// tags.
    /// </summary>
    void OnLevelWasLoaded()
    {
        SetCurrentFloorTextAndTimer();

        if(SceneManager.GetActiveScene().buildIndex != 1)
        {
            if(SceneManager.GetActiveScene().buildIndex != 12)
            {
                
                secGuardSpawnPoint = GameObject.FindWithTag("SecGuardSpawnPoint");
                player = GameObject.FindWithTag("Player");
                player.transform.position = secGuardSpawnPoint.transform.position;


                secGuard = GameObject.FindWithTag("SecurityGuard");
                // Clearing alarmHasPlayed lets the guard be woken again when this level's timer
                // runs out.
                alarmHasPlayed = false;
            }
        }
    }


    void Start()
    {
        // Looked up once by GameObject name, so an object named Bonus Level Canvas with a
        // UIController must exist when this first starts.
        BLUIController = GameObject.Find("Bonus Level Canvas").GetComponent<UIController>();
    }

    void Update()
    {
        // The HUD is shown, and the guard can be woken, only outside scenes 1, 12 and 13.
        if (SceneManager.GetActiveScene().buildIndex != 1 && SceneManager.GetActiveScene().buildIndex != 12 && SceneManager.GetActiveScene().buildIndex != 13)
        {
            TimerPanel.SetActive(true);
            RadiationBarPanel.SetActive(true);
            RestartTextPanel.SetActive(true);
            CurrentFloorPanel.SetActive(true);

            // Waking the guard turns on its gravity and NavMeshAgent and plays its sound.
            // alarmHasPlayed limits this to once per load, and secGuard must already have been
            // found by OnLevelWasLoaded.
            if(gameTimer <= 0.0f && !alarmHasPlayed)
            {
                secGuard.GetComponent<Rigidbody>().useGravity = true;
                secGuard.GetComponent<NavMeshAgent>().enabled = true;
                secGuard.GetComponent<AudioSource>().Play();
                alarmHasPlayed = true;
            }


        }
        else
        {
            TimerPanel.SetActive(false);
            RadiationBarPanel.SetActive(false);
            RestartTextPanel.SetActive(false);
            CurrentFloorPanel.SetActive(false);


            //these are scenes that do not need to be reset nor need a radiation bar, or a timer
        }



        // On the frame the timer passes zero this writes a negative value, but the clamp below
        // overwrites it with 0.00 in the same frame.
        timerText.text = gameTimer.ToString("F2");


        // The window is 0.3 s wide, so the warning starts on the first frame between 10.6 and 10.3 s
        // remaining; the 10Seconds bool keeps it from restarting until a load or zero clears it.
        if (gameTimer <= 10.6f && gameTimer >= 10.3f && !TimerPanel.GetComponent<Animator>().GetBool("10Seconds"))
        {
            // This object's own AudioSource plays the warning. It is stopped on each scene load
            // and when the bonus level starts.
            gameObject.GetComponent<AudioSource>().Play();
            TimerPanel.GetComponent<Animator>().SetBool("10Seconds", true);
        }

        // Clamps the timer at zero. The subtraction at the end of Update then takes it just below
        // zero, so the next frame clamps it again, and the text stays at 0.00.
        if(gameTimer <= 0.0f)
        {
            TimerPanel.GetComponent<Animator>().SetBool("10Seconds", false);
            gameTimer = 0.0f;
            timerText.text = "0.00";
        }

        // A full bar starts the bonus level. Scene 13 loads at the end of the frame,
        // PsychoticEpisodeCounter goes up, the three bonus panels are shown and time is frozen.
        if (radBar.fillAmount >= 1.0f)
        {
            gameObject.GetComponent<AudioSource>().Stop();
            TimerPanel.GetComponent<Animator>().SetBool("10Seconds", false);
            SceneManager.LoadScene(13);
            GameController.gController.PsychoticEpisodeCounter += 1;

            ExplainPanel.SetActive(true);
            BLTimerPanel.SetActive(true);
            ProgressBarPanel.SetActive(true);
            
            Time.timeScale = 0.0f; // 0 time

            // Reset in this same frame, so the full bar loads the bonus level only once.
            radBar.fillAmount = 0.0f;
            BLUIController.BLGameTimer = 60.0f;
            // Infinity minus deltaTime is still Infinity, so the countdown cannot reach the
            // warning window or zero until the next load sets a real value.
            gameTimer = Mathf.Infinity;

        }

        // Scaled deltaTime is 0 while timeScale is 0, so the countdown stops whenever a panel
        // freezes time.
        gameTimer -= Time.deltaTime;
        



    }




    /// <summary>
    /// Stops the warning and clears its animator flag on every load, then acts by build index.
    /// Indices 2 to 11 get a 90 s timer and the floor label index minus 1, and the index is stored
    /// as gameLevel and currentLevel. For example, index 7 shows floor 6.
    /// </summary>
    void SetCurrentFloorTextAndTimer()
    {
        gameObject.GetComponent<AudioSource>().Stop();
        TimerPanel.GetComponent<Animator>().SetBool("10Seconds", false);

        if (SceneManager.GetActiveScene().buildIndex == 1)
        {
            // With Infinity the countdown never reaches a threshold during a stay in scene 1.
            gameTimer = Mathf.Infinity;
        }

        if (SceneManager.GetActiveScene().buildIndex == 2)
        {
            // Scene 2 opens frozen behind WelcomePanel; WelcomePanelContinueButton unfreezes time
            // and turns on the player's gravity.
            Time.timeScale = 0.0f;
            WelcomePanel.SetActive(true);
            currentFloorText.text = "1";
            gameTimer = 90.0f;
            BLUIController.gameLevel = 2;
            GameController.gController.currentLevel = 2;
            
        }

        if (SceneManager.GetActiveScene().buildIndex == 3)
        {
            currentFloorText.text = "2";
            gameTimer = 90.0f;
            BLUIController.gameLevel = 3;
            GameController.gController.currentLevel = 3;
        }

        if (SceneManager.GetActiveScene().buildIndex == 4)
        {
            currentFloorText.text = "3";
            gameTimer = 90.0f;
            BLUIController.gameLevel = 4;
            GameController.gController.currentLevel = 4;
        }

        if (SceneManager.GetActiveScene().buildIndex == 5)
        {
            currentFloorText.text = "4";
            gameTimer = 90.0f;
            BLUIController.gameLevel = 5;
            GameController.gController.currentLevel = 5;
        }

        if (SceneManager.GetActiveScene().buildIndex == 6)
        {
            currentFloorText.text = "5";
            gameTimer = 90.0f;
            BLUIController.gameLevel = 6;
            GameController.gController.currentLevel = 6;
        }

        if (SceneManager.GetActiveScene().buildIndex == 7)
        {
            currentFloorText.text = "6";
            gameTimer = 90.0f;
            BLUIController.gameLevel = 7;
            GameController.gController.currentLevel = 7;
        }

        if (SceneManager.GetActiveScene().buildIndex == 8)
        {
            currentFloorText.text = "7";
            gameTimer = 90.0f;
            BLUIController.gameLevel = 8;
            GameController.gController.currentLevel = 8;
        }

        if (SceneManager.GetActiveScene().buildIndex == 9)
        {
            currentFloorText.text = "8";
            gameTimer = 90.0f;
            BLUIController.gameLevel = 9;
            GameController.gController.currentLevel = 9;
        }

        if (SceneManager.GetActiveScene().buildIndex == 10)
        {
            currentFloorText.text = "9";
            gameTimer = 90.0f;
            BLUIController.gameLevel = 10;
            GameController.gController.currentLevel = 10;
        }

        if (SceneManager.GetActiveScene().buildIndex == 11)
        {
            currentFloorText.text = "10";
            gameTimer = 90.0f;
            BLUIController.gameLevel = 11;
            GameController.gController.currentLevel = 11;
        }

        if (SceneManager.GetActiveScene().buildIndex == 12)
        {
            // Scene 12 has no countdown. It also deletes the save file and deactivates the cached
            // player object.
            gameTimer = Mathf.Infinity;
            currentFloorText.text = "Roof";
            GameController.gController.currentLevel = 12;
            GameController.gController.DeleteFile();
            player.SetActive(false);
        }



    }

    /// <summary>
    /// Undoes GameController.PauseGame by restoring timeScale 1 and hiding the pause panel.
    /// </summary>
    public void ResumeButton()
    {
        Time.timeScale = 1.0f;
        PausePanel.SetActive(false);
    }

    public void ToPauseQuitButton()
    {
        QuitConfirmPanel.SetActive(true);
    }

    public void QuitGame()
    {
        Application.Quit();
    }

    public void BackFromQuitButton()
    {
        QuitConfirmPanel.SetActive(false);
    }

    public void RestartAfterCapture()
    {
        CaughtPanel.SetActive(false);
        // LoadScene finishes at the end of the frame, so restoring timeScale on the next line
        // still happens before the reloaded scene runs.
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
        Time.timeScale = 1.0f;
    }

    /// <summary>
    /// Counterpart to StartNewGamePanelConfirm, which loads scene 2 with the player's gravity off.
    /// </summary>
    public void WelcomePanelContinueButton()
    {
        WelcomePanel.SetActive(false);
        player.GetComponent<Rigidbody>().useGravity = true;
        Time.timeScale = 1.0f;
    }

    public void CameraAngleContinueButton()
    {
        CameraAnglePanel.SetActive(false);
        Time.timeScale = 1.0f;
    }

    public void InteractableObjectPanelContinueButton()
    {
        InteractableObjectsPanel.SetActive(false);
        Time.timeScale = 1.0f;
    }

    public void LampPanelContinueButton()
    {
        LampPanel.SetActive(false);
        Time.timeScale = 1.0f;
    }

    public void SwitchPanelContinueButton()
    {
        SwitchPanel.SetActive(false);
        Time.timeScale = 1.0f;
    }

    public void RadiationPanelContinueButton()
    {
        RadiationPanel.SetActive(false);
        Time.timeScale = 1.0f;
    }

    public void MicrowavePanelContinueButton()
    {
        MicrowavePanel.SetActive(false);
        Time.timeScale = 1.0f;
    }

    public void SecurityGuardPanelContinueButton()
    {
        SecurityGuardPanel.SetActive(false);
        Time.timeScale = 1.0f;
        // A zero timer with alarmHasPlayed cleared makes the next Update wake the guard, as long
        // as the scene is not 1, 12 or 13.
        gUIController.gameTimer = 0.0f;
        alarmHasPlayed = false;
    }

}
