using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/* Controls all of the UI elements in the bonus levels */

public class UIController : MonoBehaviour
{
    // singleton so that UI elements can be used across all bonus levels
    private static UIController BLUIController; 

    // all of the panels used in the game
    public GameObject ExplainPanel;
    public GameObject WinPanel;
    public GameObject LosePanel;
    public GameObject BLTimerPanel; 
    public GameObject ProgressBarPanel;

    // timer text element and timer counter
    public Text timerText;
    public float BLGameTimer = 60f;

    // progress bar to track player progress
    public Image progressBar;

    // reference to normal player from Orbit.cs
    public GameObject normalPlayer;

    // bools to control the game screen flow
    private bool levelStart;
    private bool gameOver;

    // grabs all the pedestrians
    private GameObject[] pedestrians;
    public int gameLevel;
    private GameObject player;
    private GameObject SecGuardSpawnPoint;

    private void Awake()
    {
        /* keeps the UI elements alive while switching scenes */
        if (BLUIController == null) 
        {
            // The first instance survives scene loads; one that comes with a reloaded scene
            // destroys itself, so this object's fields carry over between levels.
            DontDestroyOnLoad(gameObject);
            BLUIController = this;
        }
        else if (BLUIController != this) 
        {
            Destroy(gameObject);
        }
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // starts the timer countdown after the level has loaded
        if (levelStart)
        {
            // Time.deltaTime is scaled, so the countdown stops while timeScale is 0.
            BLGameTimer -= Time.deltaTime;
            timerText.text = BLGameTimer.ToString("F2"); // format for 2 decimal places

            // when the game timer reaches 10 seconds the background music will change and play faster
            if (BLGameTimer <= 10.3f && BLGameTimer >= 10.0f && !gameObject.GetComponent<AudioSource>().isPlaying)
            {
                // The 10.3–10.0 window is 0.3 s wide, so some frame lands in it even at low frame
                // rates; the music starts on the first such frame and is not restarted.
                gameObject.GetComponent<AudioSource>().Play();
            }

            // if the game timer as 0 secs left, the player has been caught by the security guard, lose condition!
            if (BLGameTimer <= 0.0f && gameOver == false)
            {
                // stop all the pedestrian movements, hard stop them without the state machine
                pedestrians = GameObject.FindGameObjectsWithTag("Pedestrian");
                // FindGameObjectsWithTag returns only active objects, so pedestrians already
                // deactivated are not found again.
                for (int i = 0; i < pedestrians.Length; i++)
                {
                    pedestrians[i].SetActive(false);
                }

                gameOver = true;
                // The timer has usually gone just below zero by this frame, so the shown text is
                // set directly.
                timerText.text = "0.00";

                if (gameOver ==  true) 
                {
                    // panel interchanges and pause the game (no more decimals after 0)
                    gameObject.GetComponent<AudioSource>().Stop();
                    LosePanel.SetActive(true);
                    ProgressBarPanel.SetActive(false); // stop writing to the progress bar
                    // Infinity keeps both the 10 s window and this lose branch from firing again.
                    BLGameTimer = float.PositiveInfinity;
                    // With timeScale 0, physics and every deltaTime-based timer in these scripts
                    // stop until a continue button sets it back to 1.
                    Time.timeScale = 0;
                    gameOver = false;
                    levelStart = false;
                }
                
            }         
        }

        // update progress bar based on player position progress
        if (player != null)
            progressBar.fillAmount = (player.transform.position.x + 20f) / 41f; // bound so that its from 0 - 1
    }

    /* Start the bonus level scene */
    public void StartLevel() 
    {
        // The player is looked up only here, so the progress bar stays untouched before
        // StartLevel.
        player = GameObject.FindWithTag("BLPlayer");
        ExplainPanel.SetActive(false);
        Time.timeScale = 1; // game is now playable
        levelStart = true;
        // Gravity for normalPlayer stays off during the bonus level; both continue buttons turn it
        // back on.
        normalPlayer.GetComponent<Rigidbody>().useGravity = false;
    }

    /* Loads the bonus levels after losing */
    public void LoseContinueButton() 
    {
        BLTimerPanel.SetActive(false);
        LosePanel.SetActive(false);
        // gameLevel is a build index in the scene list.
        SceneManager.LoadScene(gameLevel);
        normalPlayer.GetComponent<Rigidbody>().useGravity = true;
        Time.timeScale = 1;
    }

    /* Loads the bonud levels after winning */
    public void WinContinueButton() 
    {
        WinPanel.SetActive(false);
        SceneManager.LoadScene(gameLevel);
        normalPlayer.GetComponent<Rigidbody>().useGravity = true;
        Time.timeScale = 1;
    }
}
