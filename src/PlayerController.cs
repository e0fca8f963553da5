using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// One player object lives across scene loads and reads keys to move and turn relative to whichever
/// camera is active.
/// </summary>
public class PlayerController : MonoBehaviour
{

    public GameObject playersMicrowave;
    private float moveSpeed = 1.2f;

    private Image radBar;

    public GameObject playersLampShade;

    /// <summary>
    /// The static instance lets only the first PlayerController live; any later copy in a newly
    /// loaded scene destroys itself.
    /// </summary>
    static PlayerController pController; //Set by Awake to preven duplicate instantiation

    GameUIController gUIController;
    GameObject[] pathNodes; //Our Array of Path Nodes

    GameObject SecGuardSpawnPoint;

    CameraCycle cameraCycleScript; //We need a reference to this for our Player Rotation. So that we can relate the Index positions of Cameras to our If Statements for rotating.

    Rigidbody playerRB;

    bool RightKeyPressed, LeftKeyPressed, UpKeyPressed, DownKeyPressed;
    bool WDKeyPressed, WAKeyPressed, SDKeyPressed, SAKeyPressed;

    // Start is called before the first frame update
    private void Awake()
    {
        //If there is no Player Controller, the PlayerController is instantiated. Else it is destroyed.
        if (pController == null)
        {
            DontDestroyOnLoad(gameObject); //Keeps the player alive when a new scene is loaded.
            pController = this; //Allows for the isntantiation of the PlayerController.
        }
        else if (pController != this)
        {
            // The copy is only destroyed at the end of the frame, so the rest of Awake still runs
            // on it.
            Destroy(gameObject);
            Debug.Log(this + " is destroyed");
        }

        //Defines what rigidbody is attached to our player. Used for movement.
        playerRB = gameObject.GetComponent<Rigidbody>();

    }
    void Start()
    {
        //Gets the GameUIController component on our UI.
        gUIController = GameObject.Find("Canvas (1)").GetComponent<GameUIController>();

        // Reads the bar through the static instance and not through gUIController, so the two must
        // point at the same canvas.
        radBar = GameUIController.gUIController.radBar;
    }

    /// <summary>
    /// Runs after every scene load, because this object survives loads and Start only ever runs
    /// once.
    /// </summary>
    private void OnLevelWasLoaded()
    {
        //So the player will not fly off in the initial fade to black of the tutorial level
        gameObject.GetComponent<Rigidbody>().useGravity = false;

        // Build index 1 keeps the player where it is and leaves gravity off. Index 12 does the
        // same but skips the spawn point.
        if (SceneManager.GetActiveScene().buildIndex != 1) //Tutorial level in our build index, so we skip trying to set the transform.position of the player
        {
            if (SceneManager.GetActiveScene().buildIndex != 12)
            {
                // Every other scene must hold an object tagged SecGuardSpawnPoint, or the next
                // line fails on null.
                SecGuardSpawnPoint = GameObject.FindWithTag("SecGuardSpawnPoint");

                gameObject.transform.position = SecGuardSpawnPoint.transform.position;
                gameObject.GetComponent<Rigidbody>().useGravity = true;
            }
        }



            //Updates our gameobject on level load
            pathNodes = GameObject.FindGameObjectsWithTag("PathNode");
        // The camera reference is refreshed here because the old main camera is destroyed with the
        // scene it belonged to.
        cameraCycleScript = Camera.main.GetComponent<CameraCycle>();

        for (int i = 0; i < pathNodes.Length; i++) //Iterates through out array of tagged objects
        {
            Physics.IgnoreCollision(gameObject.GetComponent<Collider>(), pathNodes[i].GetComponent<Collider>()); //Ignores collisions between the player and every path node
        }

        //Sets our lampshade and microwave to false to prevent cross over for how many lamp shades we can acquire in one level
        playersLampShade.SetActive(false);
        // Clears what the player wore in the last level so it does not carry into this one.
        playersMicrowave.SetActive(false);

    }

    // Update is called once per frame
    void Update()
    {
        // Build indexes 1 and 13 skip turning the player, but movement below still runs there.
        if (SceneManager.GetActiveScene().buildIndex != 1)
        {
            if (SceneManager.GetActiveScene().buildIndex != 13)
            {
                //Performs Player Rotation per Camera Position.
                switch (cameraCycleScript.cameraNumber)
                {
                    case 0:
                        PlayerRotationLeftCamera();
                        break;

                    case 1:
                        PlayerRotationFrontCamera();
                        break;

                    case 2:
                        PlayerRotationRightCamera();
                        break;

                    case 3:
                        PlayerRotationRearCamera();
                        break;
                }
            }
        }
            // Raw axes give -1, 0 or 1 with no smoothing, so the player starts and stops at once.
            Vector3 dir = new Vector3(Input.GetAxisRaw("Horizontal"), 0, Input.GetAxisRaw("Vertical"));

            // Turns the input to follow the camera, then flattens y so that a tilted camera cannot
            // push the player up or down.
            dir = Camera.main.transform.TransformDirection(dir); //Converts the input direction to be relative to the camera
            dir.y = 0;

            //Translates the gameobject further in the intended direction per frame.
            playerRB.MovePosition(playerRB.position + dir * moveSpeed * Time.deltaTime);
    }

    /// <summary>
    /// GetKey stays true while Space is held, so OnTriggerStay sees the press on the next physics
    /// step even when its frame had none.
    /// </summary>
    private void OnTriggerStay(Collider other)
    {
        if (other.gameObject.tag == "Microwave")
        {
            if(Input.GetKey(KeyCode.Space))
            {
                // Only one item is worn at a time, so putting on a microwave takes off the
                // lampshade.
                if(playersLampShade.activeInHierarchy)
                {
                    playersLampShade.SetActive(false);
                }
                playersMicrowave.SetActive(true);
                GameController.gController.MicrowavesWornCounter++;
                Destroy(other.gameObject);
                // Each microwave lowers the bar by 0.4 of its full length. Unity keeps fillAmount
                // between 0 and 1, so it never goes below empty.
                radBar.fillAmount -= .4f;
                playersMicrowave.GetComponent<AudioSource>().Play();
            }
        }

        if (other.gameObject.tag == "LampShade")
        {
            if(Input.GetKey(KeyCode.Space))
            {
                if(playersMicrowave.activeInHierarchy)
                {
                    playersMicrowave.SetActive(false);
                }
                playersLampShade.SetActive(true);
                GameController.gController.LampShadesWornCounter++;
                // Adds 15 seconds to the timer only while time is left, so an expired timer stays
                // expired.
                if (gUIController.gameTimer > 0)
                {
                    gUIController.gameTimer += 15;

                }
                Destroy(other.gameObject);
                playersLampShade.GetComponent<AudioSource>().Play();
            }
        }
    }

   

    /// <summary>
    /// Each turn method checks single keys first and key pairs last. The last match that frame
    /// wins, so a pair overrides its single keys.
    /// </summary>
    void PlayerRotationFrontCamera()
    {

        if (Input.GetKey(KeyCode.D) || Input.GetKey(KeyCode.RightArrow)) //Sets our gameobject to rotate to indicate that we move to the right in our 2d space
        {
            RightKeyPressed = true;
            // The while loop always breaks after one pass, so it works the same as a plain if.
            while (RightKeyPressed) //Since these values are set to constants, we use a while loop to indicate that we want the rotation to be set to these values while they are true. Effectively allows for scripted movement in a scripted environment.
            {
                gameObject.transform.rotation = Quaternion.Euler(0, 225, 0);
                break;
            }
        }
        else
        {
            RightKeyPressed = false;
        }
        if (Input.GetKey(KeyCode.A) || Input.GetKey(KeyCode.LeftArrow))
        {
            LeftKeyPressed = true;
            while (LeftKeyPressed)
            {
                gameObject.transform.rotation = Quaternion.Euler(0, 45, 0); //Sets our gameobject to rotate to indicate that we move left in our 2d space
                break;
            }
        }
        else
        {
            LeftKeyPressed = false;
        }
        if (Input.GetKey(KeyCode.W) || Input.GetKey(KeyCode.UpArrow))
        {
            UpKeyPressed = true;
            while (UpKeyPressed)
            {
                gameObject.transform.rotation = Quaternion.Euler(0, 135, 0); //Sets our gameobject to rotate to indicate that we move forward in our 2d space
                break;
            }
        }
        else
        {
            UpKeyPressed = false;
        }
        if (Input.GetKey(KeyCode.S) || Input.GetKey(KeyCode.DownArrow))
        {
            DownKeyPressed = true;
            while (DownKeyPressed)
            {
                {
                    gameObject.transform.rotation = Quaternion.Euler(0, -45, 0); //Sets our gameobject to rotate to indicate that we move backwards in our 2d space
                    break;
                }
            }
        }
        else
        {
            DownKeyPressed = false;
        }

        // Letter keys and arrow keys are checked as separate pairs, so W with RightArrow counts as
        // Up only, not as a diagonal.
        if (Input.GetKey(KeyCode.W) && Input.GetKey(KeyCode.D))
        {
            WDKeyPressed = true;
            while (WDKeyPressed)
            {
                gameObject.transform.rotation = Quaternion.Euler(0, 180, 0); //Sets our gameobject to rotate so that it is facing up and to the right between the 2d space
                break;
            }
        }
        else
        {
            WDKeyPressed = false;
        }

        // This else clears the flag set by the W and D check just above, so the flag only shows
        // the arrow pair.
        if (Input.GetKey(KeyCode.UpArrow) && Input.GetKey(KeyCode.RightArrow))
        {
            WDKeyPressed = true;
            while (WDKeyPressed)
            {
                gameObject.transform.rotation = Quaternion.Euler(0, 180, 0); //Sets our gameobject to rotate so that it is facing up and to the right between the 2d space
                break;
            }
        }
        else
        {
            WDKeyPressed = false;
        }

        if (Input.GetKey(KeyCode.W) && Input.GetKey(KeyCode.A))
        {
            WAKeyPressed = true;
            while (WAKeyPressed)
            {
                gameObject.transform.rotation = Quaternion.Euler(0, 90, 0); //Sets our gameobject to rotate so that it is facing up and to the left between the 2d space
                break;
            }
        }
        else
        {
            WAKeyPressed = false;
        }
        if (Input.GetKey(KeyCode.UpArrow) && Input.GetKey(KeyCode.LeftArrow))
        {
            WAKeyPressed = true;
            while (WAKeyPressed)
            {
                gameObject.transform.rotation = Quaternion.Euler(0, 90, 0); //Sets our gameobject to rotate so that it is facing up and to the left between the 2d space
                break;
            }
        }
        else
        {
            WAKeyPressed = false;
        }

        if (Input.GetKey(KeyCode.S) && Input.GetKey(KeyCode.A))
        {
            SAKeyPressed = true;
            while (SAKeyPressed)
            {
                gameObject.transform.rotation = Quaternion.Euler(0, 0, 0); //Sets our gameobject to rotate so that it is facing down and to the left between the 2d space
                break;
            }
        }
        else
        {
            SAKeyPressed = false;
        }
        if (Input.GetKey(KeyCode.DownArrow) && Input.GetKey(KeyCode.LeftArrow))
        {
            SAKeyPressed = true;
            while (SAKeyPressed)
            {
                gameObject.transform.rotation = Quaternion.Euler(0, 0, 0); //Sets our gameobject to rotate so that it is facing down and to the left between the 2d space
                break;
            }
        }
        else
        {
            SAKeyPressed = false;
        }

        if (Input.GetKey(KeyCode.S) && Input.GetKey(KeyCode.D))
        {
            SDKeyPressed = true;
            while (SDKeyPressed)
            {
                gameObject.transform.rotation = Quaternion.Euler(0, -90, 0); //Sets our gameobject to rotate so that it is facing down and to the right between the 2d space
                break;
            }
        }
        else
        {
            SDKeyPressed = false;
        }

        if (Input.GetKey(KeyCode.DownArrow) && Input.GetKey(KeyCode.RightArrow))
        {
            SDKeyPressed = true;
            while (SDKeyPressed)
            {
                gameObject.transform.rotation = Quaternion.Euler(0, -90, 0); //Sets our gameobject to rotate so that it is facing down and to the right between the 2d space
                break;
            }
        }
        else
        {
            SDKeyPressed = false;
        }
    }

    /// <summary>
    /// Same layout as the front camera, with every angle turned 90 degrees less: Right 225 there
    /// becomes -45 here.
    /// </summary>
    void PlayerRotationLeftCamera()
    {
        if (Input.GetKey(KeyCode.D) || Input.GetKey(KeyCode.RightArrow))
        {
            RightKeyPressed = true;
            while (RightKeyPressed)
            {
                gameObject.transform.rotation = Quaternion.Euler(0, -45, 0);
                break;
            }
        }
        else
        {
            RightKeyPressed = false;
        }
        if (Input.GetKey(KeyCode.A) || Input.GetKey(KeyCode.LeftArrow))
        {
            LeftKeyPressed = true;
            while (LeftKeyPressed)
            {
                gameObject.transform.rotation = Quaternion.Euler(0, 135, 0);
                break;
            }
        }
        else
        {
            LeftKeyPressed = false;
        }
        if (Input.GetKey(KeyCode.W) || Input.GetKey(KeyCode.UpArrow))
        {
            UpKeyPressed = true;
            while (UpKeyPressed)
            {
                gameObject.transform.rotation = Quaternion.Euler(0, -135, 0);
                break;
            }
        }
        else
        {
            UpKeyPressed = false;
        }
        if (Input.GetKey(KeyCode.S) || Input.GetKey(KeyCode.DownArrow))
        {
            DownKeyPressed = true;
            while (DownKeyPressed)
            {
                {
                    gameObject.transform.rotation = Quaternion.Euler(0, 45, 0);
                    break;
                }
            }
        }
        else
        {
            DownKeyPressed = false;
        }

        if (Input.GetKey(KeyCode.W) && Input.GetKey(KeyCode.D))
        {
            WDKeyPressed = true;
            while (WDKeyPressed)
            {
                gameObject.transform.rotation = Quaternion.Euler(0, -90, 0);
                break;
            }
        }
        else
        {
            WDKeyPressed = false;
        }
        if (Input.GetKey(KeyCode.UpArrow) && Input.GetKey(KeyCode.RightArrow))
        {
            WDKeyPressed = true;
            while (WDKeyPressed)
            {
                gameObject.transform.rotation = Quaternion.Euler(0, -90, 0);
                break;
            }
        }
        else
        {
            WDKeyPressed = false;
        }

        if (Input.GetKey(KeyCode.W) && Input.GetKey(KeyCode.A))
        {
            WAKeyPressed = true;
            while (WAKeyPressed)
            {
                gameObject.transform.rotation = Quaternion.Euler(0, -180, 0);
                break;
            }
        }
        else
        {
            WAKeyPressed = false;
        }
        if (Input.GetKey(KeyCode.UpArrow) && Input.GetKey(KeyCode.LeftArrow))
        {
            WAKeyPressed = true;
            while (WAKeyPressed)
            {
                gameObject.transform.rotation = Quaternion.Euler(0, -180, 0);
                break;
            }
        }
        else
        {
            WAKeyPressed = false;
        }
        if (Input.GetKey(KeyCode.S) && Input.GetKey(KeyCode.A))
        {
            SAKeyPressed = true;
            while (SAKeyPressed)
            {
                gameObject.transform.rotation = Quaternion.Euler(0, 90, 0);
                break;
            }
        }
        else
        {
            SAKeyPressed = false;
        }
        if (Input.GetKey(KeyCode.DownArrow) && Input.GetKey(KeyCode.LeftArrow))
        {
            SAKeyPressed = true;
            while (SAKeyPressed)
            {
                gameObject.transform.rotation = Quaternion.Euler(0, 90, 0);
                break;
            }
        }
        else
        {
            SAKeyPressed = false;
        }

        if (Input.GetKey(KeyCode.S) && Input.GetKey(KeyCode.D))
        {
            SDKeyPressed = true;
            while (SDKeyPressed)
            {
                gameObject.transform.rotation = Quaternion.Euler(0, 0, 0);
                break;
            }
        }
        else
        {
            SDKeyPressed = false;
        }
        if (Input.GetKey(KeyCode.DownArrow) && Input.GetKey(KeyCode.RightArrow))
        {
            SDKeyPressed = true;
            while (SDKeyPressed)
            {
                gameObject.transform.rotation = Quaternion.Euler(0, 0, 0);
                break;
            }
        }
        else
        {
            SDKeyPressed = false;
        }
    }

    /// <summary>
    /// Right camera angles are the front camera angles plus 90 degrees, so Right 225 becomes -225,
    /// which is the same as 135.
    /// </summary>
    void PlayerRotationRightCamera()
    {
        if (Input.GetKey(KeyCode.D) || Input.GetKey(KeyCode.RightArrow))
        {
            RightKeyPressed = true;
            while (RightKeyPressed)
            {
                gameObject.transform.rotation = Quaternion.Euler(0, -225, 0);
                break;
            }
        }
        else
        {
            RightKeyPressed = false;
        }
        if (Input.GetKey(KeyCode.A) || Input.GetKey(KeyCode.LeftArrow))
        {
            LeftKeyPressed = true;
            while (LeftKeyPressed)
            {
                gameObject.transform.rotation = Quaternion.Euler(0, -45, 0);
                break;
            }
        }
        else
        {
            LeftKeyPressed = false;
        }
        if (Input.GetKey(KeyCode.W) || Input.GetKey(KeyCode.UpArrow))
        {
            UpKeyPressed = true;
            while (UpKeyPressed)
            {
                gameObject.transform.rotation = Quaternion.Euler(0, 45, 0);
                break;
            }
        }
        else
        {
            UpKeyPressed = false;
        }
        if (Input.GetKey(KeyCode.S) || Input.GetKey(KeyCode.DownArrow))
        {
            DownKeyPressed = true;
            while (DownKeyPressed)
            {
                {
                    gameObject.transform.rotation = Quaternion.Euler(0, -135, 0);
                    break;
                }
            }
        }
        else
        {
            DownKeyPressed = false;
        }

        if (Input.GetKey(KeyCode.W) && Input.GetKey(KeyCode.D))
        {
            WDKeyPressed = true;
            while (WDKeyPressed)
            {
                gameObject.transform.rotation = Quaternion.Euler(0, 90, 0);
                break;
            }
        }
        else
        {
            WDKeyPressed = false;
        }
        if (Input.GetKey(KeyCode.UpArrow) && Input.GetKey(KeyCode.RightArrow))
        {
            WDKeyPressed = true;
            while (WDKeyPressed)
            {
                gameObject.transform.rotation = Quaternion.Euler(0, 90, 0);
                break;
            }
        }
        else
        {
            WDKeyPressed = false;
        }

        if (Input.GetKey(KeyCode.W) && Input.GetKey(KeyCode.A))
        {
            WAKeyPressed = true;
            while (WAKeyPressed)
            {
                gameObject.transform.rotation = Quaternion.Euler(0, 0, 0);
                break;
            }
        }
        else
        {
            WAKeyPressed = false;
        }
        if (Input.GetKey(KeyCode.UpArrow) && Input.GetKey(KeyCode.LeftArrow))
        {
            WAKeyPressed = true;
            while (WAKeyPressed)
            {
                gameObject.transform.rotation = Quaternion.Euler(0, 0, 0);
                break;
            }
        }
        else
        {
            WAKeyPressed = false;
        }
        if (Input.GetKey(KeyCode.S) && Input.GetKey(KeyCode.A))
        {
            SAKeyPressed = true;
            while (SAKeyPressed)
            {
                gameObject.transform.rotation = Quaternion.Euler(0, -90, 0);
                break;
            }
        }
        else
        {
            SAKeyPressed = false;
        }
        if (Input.GetKey(KeyCode.DownArrow) && Input.GetKey(KeyCode.LeftArrow))
        {
            SAKeyPressed = true;
            while (SAKeyPressed)
            {
                gameObject.transform.rotation = Quaternion.Euler(0, -90, 0);
                break;
            }
        }
        else
        {
            SAKeyPressed = false;
        }

        if (Input.GetKey(KeyCode.S) && Input.GetKey(KeyCode.D))
        {
            SDKeyPressed = true;
            while (SDKeyPressed)
            {
                gameObject.transform.rotation = Quaternion.Euler(0, -180, 0);
                break;
            }
        }
        else
        {
            SDKeyPressed = false;
        }
        if (Input.GetKey(KeyCode.DownArrow) && Input.GetKey(KeyCode.RightArrow))
        {
            SDKeyPressed = true;
            while (SDKeyPressed)
            {
                gameObject.transform.rotation = Quaternion.Euler(0, -180, 0);
                break;
            }
        }
        else
        {
            SDKeyPressed = false;
        }
    }

    /// <summary>
    /// Rear camera angles are the front camera angles turned by 180 degrees.
    /// </summary>
    void PlayerRotationRearCamera()
    {
        if (Input.GetKey(KeyCode.D) || Input.GetKey(KeyCode.RightArrow))
        {
            RightKeyPressed = true;
            while (RightKeyPressed)
            {
                gameObject.transform.rotation = Quaternion.Euler(0, 45, 0);
                break;
            }
        }
        else
        {
            RightKeyPressed = false;
        }
        if (Input.GetKey(KeyCode.A) || Input.GetKey(KeyCode.LeftArrow))
        {
            LeftKeyPressed = true;
            while (LeftKeyPressed)
            {
                gameObject.transform.rotation = Quaternion.Euler(0, 225, 0);
                break;
            }
        }
        else
        {
            LeftKeyPressed = false;
        }
        if (Input.GetKey(KeyCode.W) || Input.GetKey(KeyCode.UpArrow))
        {
            UpKeyPressed = true;
            while (UpKeyPressed)
            {
                gameObject.transform.rotation = Quaternion.Euler(0, -45, 0);
                break;
            }
        }
        else
        {
            UpKeyPressed = false;
        }
        if (Input.GetKey(KeyCode.S) || Input.GetKey(KeyCode.DownArrow))
        {
            DownKeyPressed = true;
            while (DownKeyPressed)
            {
                {
                    gameObject.transform.rotation = Quaternion.Euler(0, 135, 0);
                    break;
                }
            }
        }
        else
        {
            DownKeyPressed = false;
        }

        if (Input.GetKey(KeyCode.W) && Input.GetKey(KeyCode.D))
        {
            WDKeyPressed = true;
            while (WDKeyPressed)
            {
                gameObject.transform.rotation = Quaternion.Euler(0, 0, 0);
                break;
            }
        }
        else
        {
            WDKeyPressed = false;
        }
        if (Input.GetKey(KeyCode.UpArrow) && Input.GetKey(KeyCode.RightArrow))
        {
            WDKeyPressed = true;
            while (WDKeyPressed)
            {
                gameObject.transform.rotation = Quaternion.Euler(0, 0, 0);
                break;
            }
        }
        else
        {
            WDKeyPressed = false;
        }

        if (Input.GetKey(KeyCode.W) && Input.GetKey(KeyCode.A))
        {
            WAKeyPressed = true;
            while (WAKeyPressed)
            {
                gameObject.transform.rotation = Quaternion.Euler(0, -90, 0);
                break;
            }
        }
        else
        {
            WAKeyPressed = false;
        }
        if (Input.GetKey(KeyCode.UpArrow) && Input.GetKey(KeyCode.LeftArrow))
        {
            WAKeyPressed = true;
            while (WAKeyPressed)
            {
                gameObject.transform.rotation = Quaternion.Euler(0, -90, 0);
                break;
            }
        }
        else
        {
            WAKeyPressed = false;
        }
        if (Input.GetKey(KeyCode.S) && Input.GetKey(KeyCode.A))
        {
            SAKeyPressed = true;
            while (SAKeyPressed)
            {
                gameObject.transform.rotation = Quaternion.Euler(0, 180, 0);
                break;
            }
        }
        else
        {
            SAKeyPressed = false;
        }
        if (Input.GetKey(KeyCode.DownArrow) && Input.GetKey(KeyCode.LeftArrow))
        {
            SAKeyPressed = true;
            while (SAKeyPressed)
            {
                gameObject.transform.rotation = Quaternion.Euler(0, 180, 0);
                break;
            }
        }
        else
        {
            SAKeyPressed = false;
        }

        if (Input.GetKey(KeyCode.S) && Input.GetKey(KeyCode.D))
        {
            SDKeyPressed = true;
            while (SDKeyPressed)
            {
                gameObject.transform.rotation = Quaternion.Euler(0, 90, 0);
                break;
            }
        }
        else
        {
            SDKeyPressed = false;
        }
        if (Input.GetKey(KeyCode.DownArrow) && Input.GetKey(KeyCode.RightArrow))
        {
            SDKeyPressed = true;
            while (SDKeyPressed)
            {
                gameObject.transform.rotation = Quaternion.Euler(0, 90, 0);
                break;
            }
        }
        else
        {
            SDKeyPressed = false;
        }
    }
}
