using UnityEngine;
using UnityEngine.SceneManagement;

/*
 * Handles the orbit gameplay mechanic during intro sequence to S_1
 * Orbits the camera around the player
 * Controls end of sequence by switching focus on the cellphone and directing scene with timer
 * Allows the player to skip sequence
 */

public class Orbit : MonoBehaviour 
{
    // Camera and player settings
    public float turnSpeed = 4.0f;
    public float height = 1.0f;
    public float distance = 2.0f;
    public Transform player;
    private Vector3 offsetX;
    private Vector3 offsetY;

    // Reference to player and cellphone
    public GameObject Player;
    public GameObject CellPhone;

    //Sound Effects
    private AudioSource intro;

    // Timer to adjust length of cutscene
    private float timeToSwitch = 5f;
    private float switchTimer;

	// Use this for initialization
	void Start () 
    {
        // Setting the orbiting and offset settings during intro
        offsetX = new Vector3(0, height, distance);
        offsetY = new Vector3(0, 0, distance);
        intro = gameObject.GetComponent<AudioSource>(); // gets the audio for intro dialogue and plays it
        intro.Play();
	}
	
	// Update is called once per frame
	void LateUpdate () 
    {
        // Orbits the player with a constantly increasing turn speed 
        offsetX = Quaternion.AngleAxis(Time.deltaTime * turnSpeed, Vector3.up) * offsetX;
        offsetY = Quaternion.AngleAxis(Time.deltaTime * turnSpeed, Vector3.right) * offsetY;
        // The position is rebuilt from the player each frame, so the orbit follows a moving
        // player. turnSpeed is in degrees per second: 4 gives one full circle in 90 s.
        transform.position = player.position + offsetX;
        // This runs in LateUpdate, so it uses the player's position after this frame's Update
        // moves.
        transform.LookAt(player.position);
    }

    private void Update()
    {
        // Timer elements
        switchTimer += Time.deltaTime;
        // After 5 s this runs every frame and sets the same active states each time.
        SwitchToCellPhone();

        // loads the level when the audio is finished playing
        if (!intro.isPlaying) 
        {
            // Loads build index 1 once the intro audio stops; the AudioSource needs a clip, or
            // isPlaying is false on the first frame and the load starts right away.
            SceneManager.LoadScene(1);
        }
    }

    /* Switches the focus to the cellphone after the timer runs out */
    private void SwitchToCellPhone() 
    {
        if (switchTimer >= timeToSwitch) 
        {
            Player.SetActive(false);
            CellPhone.SetActive(true);
        }
    }

    /* Buttons to skip the intro */
    public void SkipIntroButton() 
    {
        // Goes to the same scene as the end of the intro.
        SceneManager.LoadScene(1);
    }
}
