using UnityEngine;

/*
 * Used to rotate the player camera around the starting room, after completing bonus level these are disabled
 * Changes length of the walls to view of the camera
 */

public class CameraCycle : MonoBehaviour 
{
    // Cameras used to view room between bonus levels
    public Transform[] CameraPositions;

    // Number of the camera being used
    public int cameraNumber = 1;

    // Walls used
    public GameObject LeftFrontWall, RightFrontWall, LeftBackWall, RightBackWall;

    // Background buildings
    public GameObject BackLeftBuildings, BackRightBuildings, FrontLeftBuildings, FrontRightBuildings;

	// Use this for initialization
	void Awake () 
    {
	}

    // Use this for initialization
    void Start()
    {
        
    }

	// Update is called once per frame
	void Update () 
    {
        // Moves camera to next position
        if (Input.GetKeyDown(KeyCode.Tab))
        {
            // cameraNumber is 1-based here: after the increment, cameraNumber n uses
            // CameraPositions[n - 1].
            cameraNumber++;
            // Parenting to the position transform makes the camera move along with it.
            this.gameObject.transform.parent = CameraPositions[cameraNumber - 1];
            this.gameObject.transform.position = CameraPositions[cameraNumber - 1].position;
            this.gameObject.transform.rotation = CameraPositions[cameraNumber - 1].rotation;
        }

        // Walls and buildings are set before the wrap below, so with four positions the fourth
        // view's setup is applied in the frame cameraNumber reaches 4.
        SetOfficeWalls();
        SetBackGroundBuildings();

        // Resets camera
        if (cameraNumber > (CameraPositions.Length) - 1)
        {
            // With 4 positions: Tab gives 2, 3, 4 and then wraps to 0; the next Tab gives 1 and
            // index 0. While the number is 0, no case matches and the last wall setup stays.
            cameraNumber = 0;
        }
    }

    /* Sets the office walls per camera position */
    private void SetOfficeWalls()
    {
        // New wall is set to inactive per camera position. Cameras with no camera positions are set to active
        if (cameraNumber == 1)
        {
            // Each case sets all four walls, so nothing carries over from the previous view;
            // values other than 1 to 4 change nothing.
            LeftBackWall.SetActive(true);
            RightBackWall.SetActive(true);
            LeftFrontWall.SetActive(false);
            RightFrontWall.SetActive(false);
        }

        if (cameraNumber == 2)
        {
            LeftBackWall.SetActive(true);
            LeftFrontWall.SetActive(true);
            RightFrontWall.SetActive(false);
            RightBackWall.SetActive(false);
        }

        if (cameraNumber == 3)
        {
            LeftFrontWall.SetActive(true);
            RightFrontWall.SetActive(true);
            LeftBackWall.SetActive(false);
            RightBackWall.SetActive(false);
        }

        if (cameraNumber == 4)
        {
            RightFrontWall.SetActive(true);
            RightBackWall.SetActive(true);
            LeftBackWall.SetActive(false);
            LeftFrontWall.SetActive(false);
        }
    }

    /* Sets the background buildings per camera position */
    private void SetBackGroundBuildings()
    {
        // New wall is set to inactive per camera position. Cameras with no camera positions are set to active
        if (cameraNumber == 1)
        {
            // The shown building groups depend only on cameraNumber 1 to 4; other values leave
            // them as they were.
            BackLeftBuildings.SetActive(true);
            BackRightBuildings.SetActive(true);
            FrontLeftBuildings.SetActive(false);
            FrontRightBuildings.SetActive(false);
        }

        if (cameraNumber == 2)
        {
            BackLeftBuildings.SetActive(true);
            FrontLeftBuildings.SetActive(true);
            BackRightBuildings.SetActive(false);
            FrontRightBuildings.SetActive(false);
        }

        if (cameraNumber == 3)
        {
            FrontLeftBuildings.SetActive(true);
            FrontRightBuildings.SetActive(true);
            BackLeftBuildings.SetActive(false);
            BackRightBuildings.SetActive(false);
        }

        if (cameraNumber == 4)
        {
            BackRightBuildings.SetActive(true);
            FrontRightBuildings.SetActive(true);
            BackLeftBuildings.SetActive(false);
            FrontLeftBuildings.SetActive(false);
        }
    }
}
