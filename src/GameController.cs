/*
 * Keeps one controller alive across scene loads, and other scripts reach it through the static
 * gController field. Each frame it picks and loops background music by scene index and checks the
 * restart and pause keys. Volume settings move between the sliders and PlayerPrefs: Awake reads
 * them, BackFromOptionsButton writes them and RestoreDefaultsButton wipes them. Progress counters
 * build up in public fields. Save copies them into a PlayerData record written as JSON under
 * persistentDataPath, and Load copies them back, storing the level after the saved one.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Audio;

public class GameController : MonoBehaviour
{
    /// <summary>
    /// Set by the first instance to wake; any later copy destroys its own GameObject.
    /// </summary>
    public static GameController gController;

    public GameObject PausePanel;
    public GameObject OptionsPanel;
    public GameObject MainMenuPanel;
    public GameObject ViewControlsPanel;
    public GameObject CaughtPanel;

    public AudioClip menuMusic;
    public AudioClip gameMusic;

    public Slider MasterVolumeSlider;
    public Slider MusicVolumeSlider;
    public Slider SFXVolumeSlider;

    public AudioMixer SFXMixer;
    public AudioMixer MusicMixer;
    public AudioMixer MasterMixer;


    public int currentLevel;

    public bool hasSaved;

    public int ResetCounter;
    public int CaptureCounter;
    public int LampShadesWornCounter;
    public int MicrowavesWornCounter;
    public int PsychoticEpisodeCounter;
    public float TotalTimePlayed;

    /// <summary>
    /// DontDestroyOnLoad keeps the first instance across LoadScene calls. Destroy only takes effect
    /// at the end of the frame, so the slider reads below still run for a copy that is being
    /// removed.
    /// </summary>
    void Awake()
    {
        if (gController == null)
        {
            DontDestroyOnLoad(gameObject);
            gController = this;
        }
        else if (gController != this)
        {
            Destroy(gameObject);
            Debug.Log(this + " is destroyed");
        }

        // HasKey guards each read, so with no stored setting the slider keeps its Inspector value.
        if (PlayerPrefs.HasKey("Master"))
        {
            MasterVolumeSlider.value = PlayerPrefs.GetFloat("Master", MasterVolumeSlider.value);
        }

        if (PlayerPrefs.HasKey("Music"))
        {
            MusicVolumeSlider.value = PlayerPrefs.GetFloat("Music", MusicVolumeSlider.value);
        }

        if (PlayerPrefs.HasKey("SFX"))
        {
            SFXVolumeSlider.value = PlayerPrefs.GetFloat("SFX", SFXVolumeSlider.value);
        }




    }


    void Start()
    {
        if(SceneManager.GetActiveScene().buildIndex == 1)
        {
            
        }
    }
    void OnLevelWasLoaded()
    {
    }

    /// <summary>
    /// Assigns menuMusic in scene 1 and gameMusic in every other scene, and calls Play whenever the
    /// source has stopped, which makes the current track loop.
    /// </summary>
    void Update()
    {
        if (SceneManager.GetActiveScene().buildIndex == 1)
        {
            gameObject.GetComponent<AudioSource>().clip = menuMusic;
        }
        else
        {
            gameObject.GetComponent<AudioSource>().clip = gameMusic;
        }

        if (!gameObject.GetComponent<AudioSource>().isPlaying)
        {
            gameObject.GetComponent<AudioSource>().Play();
        }


        // Counts only while time runs, so paused and frozen time is not played time.
        TotalTimePlayed += Time.deltaTime;

        // Both key checks run every frame, and neither does anything in scene 1.
        RestartLevel();
        PauseGame();
    }

    /// <summary>
    /// Reloading the active scene by its own build index restarts the level, and ResetCounter
    /// counts those reloads. The R key does nothing in scenes 1 and 13.
    /// </summary>
    void RestartLevel()
    {
        if(SceneManager.GetActiveScene().buildIndex != 1)
        {
            if (SceneManager.GetActiveScene().buildIndex != 13)
            {
                if (Input.GetKeyDown(KeyCode.R))
                {
                    ResetCounter++;
                SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
                }
            }
            
        }
    }

    /// <summary>
    /// Escape sets timeScale to 0 and shows the pause panel. Nothing here unpauses;
    /// GameUIController.ResumeButton restores timeScale 1.
    /// </summary>
    void PauseGame()
    {
        if (SceneManager.GetActiveScene().buildIndex != 1)
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                Time.timeScale = 0f;
                PausePanel.SetActive(true);
            }
        }
    }

    public void ToOptionsButton()
    {
        OptionsPanel.SetActive(true);
    }


    /// <summary>
    /// Clears every PlayerPrefs key, not only the three volume keys, then sets all three sliders to
    /// -5.
    /// </summary>
    public void RestoreDefaultsButton()
    {
        PlayerPrefs.DeleteAll();
        Debug.Log("Player Prefs Deleted!");

        MasterVolumeSlider.value = -5f;
        SFXVolumeSlider.value = -5f;
        MusicVolumeSlider.value = -5f;
    }

    /// <summary>
    /// Writes all three slider values to PlayerPrefs each time the options panel is left, so the
    /// next Awake can restore them. MainMenuPanel is reopened only in scene 1.
    /// </summary>
    public void BackFromOptionsButton()
    {
        if(SceneManager.GetActiveScene().buildIndex == 1)
        {
            OptionsPanel.SetActive(false);
            MainMenuPanel.SetActive(true);
        }
        else
        {
            OptionsPanel.SetActive(false);
        }

        PlayerPrefs.SetFloat("Master", MasterVolumeSlider.value);
        PlayerPrefs.SetFloat("Music", MusicVolumeSlider.value);
        PlayerPrefs.SetFloat("SFX", SFXVolumeSlider.value);

        Debug.Log("Player Prefs Saved!");
    }

    public void ViewControlsButton()
    {
        ViewControlsPanel.SetActive(true);
        OptionsPanel.SetActive(false);
    }

    public void BackFromControlsButton()
    {
        ViewControlsPanel.SetActive(false);
        OptionsPanel.SetActive(true);
    }

    /// <summary>
    /// Passes the raw slider value to the exposed mixer parameter with no conversion.
    /// </summary>
    public void ChangeMasterVolume()
    {
        MasterMixer.SetFloat("MasterVolume", MasterVolumeSlider.value);
    }

    public void ChangeBackgroundMusicVolume()
    {
        MusicMixer.SetFloat("MusicVolume", MusicVolumeSlider.value);
    }

    public void ChangeSFXVolume()
    {
        SFXMixer.SetFloat("SFXVolume", SFXVolumeSlider.value);
    }

    //SAVE METHODS //

    public void Save()
    {
        // hasSaved is set before it is copied, so the written record always carries true. The
        // level stored is the active scene's build index, not the currentLevel field.
        hasSaved = true;

        PlayerData data = new PlayerData();

        data.currentLevel = SceneManager.GetActiveScene().buildIndex;

        data.hasSaved = hasSaved;

        data.ResetCounter = ResetCounter;
        data.CaptureCounter = CaptureCounter;
        data.LampShadesWornCounter = LampShadesWornCounter;
        data.MicrowavesWornCounter = MicrowavesWornCounter;
        data.PsychoticEpisodeCounter = PsychoticEpisodeCounter;
        data.TotalTimePlayed = TotalTimePlayed;

        Debug.Log("Game Saved! Current Level: " + currentLevel);

        // Overwrites playerinfo.dat with the record as JSON. For example, a save made from build
        // index 4 holds currentLevel 4.
        File.WriteAllText(Application.persistentDataPath + "/playerinfo.dat", JsonUtility.ToJson(data));

    }

    /// <summary>
    /// Returns without changing anything when the file is missing, when JsonUtility throws
    /// ArgumentException on malformed text, or when parsing yields null. Otherwise every counter is
    /// replaced by its saved value.
    /// </summary>
    public void Load()
    {
        if (File.Exists(Application.persistentDataPath + "/playerinfo.dat"))
        {
            string json = File.ReadAllText(Application.persistentDataPath + "/playerinfo.dat");

            PlayerData data;
            try
            {
                data = JsonUtility.FromJson<PlayerData>(json);
            }
            catch (System.ArgumentException)
            {
                return;
            }

            if (data == null)
            {
                return;
            }

            // Worked example: leaving scene 4, LoadNextLevel calls LoadScene(5) and then Save. The
            // load is deferred to the end of the frame, so Save still records 4, and this line
            // turns it into 5.
            currentLevel = (data.currentLevel) + 1; // the plus 1 here works well, bc the next level after the player loads is the level we want to start
                                        // at once they enter the main menu

            hasSaved = data.hasSaved;

            ResetCounter = data.ResetCounter;
            CaptureCounter = data.CaptureCounter;
            LampShadesWornCounter = data.LampShadesWornCounter;
            MicrowavesWornCounter = data.MicrowavesWornCounter;
            PsychoticEpisodeCounter = data.PsychoticEpisodeCounter;
            TotalTimePlayed = data.TotalTimePlayed;

            // Logs currentLevel minus one, which is the build index read from the file.
            Debug.Log("Save Found! Current Level: " + (currentLevel - 1));
        }
    }

    /// <summary>
    /// Removes only the file; hasSaved and the counters held in memory keep their values.
    /// </summary>
    public void DeleteFile()
    {
        if (File.Exists(Application.persistentDataPath + "/playerinfo.dat"))
        {
            File.Delete(Application.persistentDataPath + "/playerinfo.dat");
            Debug.Log("Game data deleted!");
        }
    }
}

/// <summary>
/// JsonUtility writes and reads these public fields by name. A field missing from an older file
/// loads as its default value.
/// </summary>
[System.Serializable]
class PlayerData
    {
        public int currentLevel;

        public bool hasSaved;

        public int ResetCounter;
        public int CaptureCounter;
        public int LampShadesWornCounter;
        public int MicrowavesWornCounter;
        public int PsychoticEpisodeCounter;
        public float TotalTimePlayed;
    }
