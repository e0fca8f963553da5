/*
 * Drives the menu panels as a single persistent instance. Awake has GameController load the save
 * file and borrows that controller's OptionsPanel. Start shows the Continue button only when the
 * loaded data set hasSaved. New Game asks for confirmation when a save exists and otherwise loads
 * scene 2 directly; Continue loads the level that Load computed.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MainMenuUIController : MonoBehaviour
{
    public static MainMenuUIController MMUIC;

    public GameObject MainMenuPanel;
    public GameObject CreditsPanel;
    public GameObject QuitPanel;
    private GameObject OptionsPanel;
    public GameObject NewGameConfirmPanel;

    public GameObject ContinueButton;

    /// <summary>
    /// GameController.gController must already be set when this runs, so GameController's Awake has
    /// to come first.
    /// </summary>
    void Awake()
    {
        if (MMUIC == null)
        {
            DontDestroyOnLoad(gameObject);
            MMUIC = this;
        }
        else if(MMUIC != this)
        {
            Destroy(gameObject);
            Debug.Log(this + " is destroyed");
        }

        //Load any saved data

        GameController.gController.Load();
        // Copied once here; ToOptionsButton checks it for null before using it.
        OptionsPanel = GameController.gController.OptionsPanel;
        

    }

    // Start is called before the first frame update
    void Start()
    {
        if(GameController.gController.hasSaved)
        {
            ContinueButton.SetActive(true);
        }
        
        // else dont display it
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void BackFromCreditsButton()
    {
        MainMenuPanel.SetActive(true);
        CreditsPanel.SetActive(false);
    }

    public void ToCreditsButton()
    {
        MainMenuPanel.SetActive(false);
        CreditsPanel.SetActive(true);
    }

    public void ToQuitButton()
    {
        MainMenuPanel.SetActive(false);
        QuitPanel.SetActive(true);
    }

    public void BackFromQuitButton()
    {
        MainMenuPanel.SetActive(true);
        QuitPanel.SetActive(false);
    }

    public void ToOptionsButton()
    {
        if(OptionsPanel != null)
        {
            OptionsPanel.SetActive(true);
        }
        
        MainMenuPanel.SetActive(false);
    }

    public void StartNewGamePanelConfirm() //overwrite save
    {
        if(GameController.gController.hasSaved)
        {
            NewGameConfirmPanel.SetActive(true);
            MainMenuPanel.SetActive(false);
        }
        else
        {
            // Scene 2 loads with time frozen and the player's gravity off. gUIController.player
            // must already reference the player object for the last line to work.
            MainMenuPanel.SetActive(false);
            Time.timeScale = 0.0f;
            SceneManager.LoadScene(2);
            GameUIController.gUIController.player.GetComponent<Rigidbody>().useGravity = false;
        }
    }

    public void StartNewGameYes() //overwrite save
    {
        // Removes the save file, then loads scene 2. Unlike the no-save path, it does not change
        // timeScale or the player's gravity here.
        GameController.gController.DeleteFile();

        NewGameConfirmPanel.SetActive(false);
        SceneManager.LoadScene(2);
    }

    public void StartNewGameNo()
    {
        NewGameConfirmPanel.SetActive(false);
        MainMenuPanel.SetActive(true); // take the player back to the main menu
    }

    
    public void ContinueButtonPressed()
    {
        MainMenuPanel.SetActive(false);
        // currentLevel is the saved build index plus one. For example, a file holding 5 sends the
        // player to scene 6.
        SceneManager.LoadScene(GameController.gController.currentLevel);
        Time.timeScale = 1.0f;
        GameUIController.gUIController.player.GetComponent<Rigidbody>().useGravity = true;
    }

    public void QuitGame()
    {
        Application.Quit();
    }
}
