/*
 * Works as the elevator's exit trigger. Once the Switch's ElevatorSwitch reports active, this
 * object's BoxCollider is enabled, and the player entering it loads the next build index and saves
 * progress.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadNextLevel : MonoBehaviour
{
    private ElevatorSwitch elevatorSwitch;


    private BoxCollider loadNextLevelTrigger;
    /// <summary>
    /// Both lookups run once, so an object named Switch with an ElevatorSwitch must be in the
    /// scene, or Start throws.
    /// </summary>
    void Start()
    {
        elevatorSwitch = GameObject.Find("Switch").GetComponent<ElevatorSwitch>();

        loadNextLevelTrigger = gameObject.GetComponent<BoxCollider>();
    }
    void Update()
    {
        // The collider is only ever turned on here, never off, so the exit stays open once the
        // switch has been flipped.
        if(elevatorSwitch.GetIsSwitchActive())
        {
            loadNextLevelTrigger.enabled = true;
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Player")
        {
            // LoadScene is deferred to the end of the frame, so the following checks and Save
            // still see the current index, and only one branch matches. For example, in scene 6
            // this loads 7 and saves 6, which Load turns back into 7. In scenes outside 2 to 11
            // nothing happens.
            if (SceneManager.GetActiveScene().buildIndex == 2)
            {
                SceneManager.LoadScene(3);
                GameController.gController.Save();
            }
            
            if (SceneManager.GetActiveScene().buildIndex == 3)
            {
                SceneManager.LoadScene(4);
                GameController.gController.Save();
            }

            if (SceneManager.GetActiveScene().buildIndex == 4)
            {
                SceneManager.LoadScene(5);
                GameController.gController.Save();
            }

            if (SceneManager.GetActiveScene().buildIndex == 5)
            {
                SceneManager.LoadScene(6);
                GameController.gController.Save();
            }

            if (SceneManager.GetActiveScene().buildIndex == 6)
            {
                SceneManager.LoadScene(7);
                GameController.gController.Save();
            }

            if (SceneManager.GetActiveScene().buildIndex == 7)
            {
                SceneManager.LoadScene(8);
                GameController.gController.Save();
            }

            if (SceneManager.GetActiveScene().buildIndex == 8)
            {
                SceneManager.LoadScene(9);
                GameController.gController.Save();
            }

            if (SceneManager.GetActiveScene().buildIndex == 9)
            {
                SceneManager.LoadScene(10);
                GameController.gController.Save();
            }

            if (SceneManager.GetActiveScene().buildIndex == 10)
            {
                SceneManager.LoadScene(11);
                GameController.gController.Save();
            }

            if (SceneManager.GetActiveScene().buildIndex == 11)
            {
                SceneManager.LoadScene(12);
                GameController.gController.Save();
            }


        }
    }
}
