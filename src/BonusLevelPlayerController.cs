using UnityEngine;

/* Handles player movement in bonus level 1,
 * stun when collides with pedestrians */
 
public class BonusLevelPlayerController : MonoBehaviour
{
    public float moveSpeed = 1.3f; // speed of player
    private float stunTimer;
    private float stunTime = 3f;
    private float stunColorFlashTimer; // player stun spin timer
    private float stunColorFlashTime = 0.15f;
    private bool hasCollided;
    private AudioSource playerAS; // audio for player noises
    [SerializeField] private AudioClip[] gruntSounds;
    private AudioClip randomGruntSound; // cycle through the diff pain sounds
    private Collider[] pedCollider;
    private GameObject[] Pedestrians;


    // Use this for initialization
    void Start()
    {
        playerAS = gameObject.GetComponent<AudioSource>(); // gets the player audio source
    }

    // Update is called once per frame
    void Update()
    {
        // Both timers run every frame, stunned or not, so once 3 s have passed the reset below
        // runs each frame until the next stun sets stunTimer to 0.
        stunTimer += Time.deltaTime;
        stunColorFlashTimer += Time.deltaTime;

        // makes the player spin when they are stunned from colliding with a pedestrian
        if (stunColorFlashTimer >= stunColorFlashTime && hasCollided)
            gameObject.transform.Rotate(0, 10, 0);

        // resets everything back to normal after the player has been stunned for a while 
        if (stunTimer >= stunTime)
        {
            // This is the speed the player returns to after a stun, so keep it equal to the
            // field's initial value.
            moveSpeed = 1.3f;
            hasCollided = false;
            // Facing +x, the same as the D key; a held key turns the player again in
            // PlayerMovement this frame.
            gameObject.transform.rotation = Quaternion.Euler(0, 90, 0);
        }

        PlayerMovement();
    }

    /* Player movement when w,a,s,d keys is pressed, only best used for top down spaces */
    private void PlayerMovement() 
    {
        // Each key moves the player along the world axis it turns them to face.
        // During a stun moveSpeed is 0, so keys do not move the player.
        if (Input.GetKey(KeyCode.W) || Input.GetKey(KeyCode.UpArrow))
        {
            transform.Translate(Vector3.forward * Time.deltaTime * moveSpeed, Space.World);
            if (!hasCollided)
                gameObject.transform.rotation = Quaternion.Euler(0, 0, 0);
        }
        if (Input.GetKey(KeyCode.S) || Input.GetKey(KeyCode.DownArrow))
        {
            transform.Translate(-Vector3.forward * Time.deltaTime * moveSpeed, Space.World);
            if (!hasCollided)
                gameObject.transform.rotation = Quaternion.Euler(0, 180f, 0);
        }
        if (Input.GetKey(KeyCode.A) || Input.GetKey(KeyCode.LeftArrow))
        {
            transform.Translate(-Vector3.right * Time.deltaTime * moveSpeed, Space.World);
            if (!hasCollided)
                gameObject.transform.rotation = Quaternion.Euler(0, -90, 0);
        }
        if (Input.GetKey(KeyCode.D) || Input.GetKey(KeyCode.RightArrow))
        {
            transform.Translate(Vector3.right * Time.deltaTime * moveSpeed, Space.World);
            if (!hasCollided)
                gameObject.transform.rotation = Quaternion.Euler(0, 90, 0);
        }
    }

    /* Player collides with pedestrian, adjusts movement speed, rotation, plays grunt sound and triggers camera shake */
    private void OnCollisionEnter(Collision other) 
    {
        // The hasCollided guard gives one grunt and one shake per stun; further pedestrian hits
        // are ignored until the reset clears it.
        if (other.gameObject.tag == "Pedestrian" && !hasCollided)
        {
            // plays a grunt sound, random sound is cycled
            randomGruntSound = gruntSounds[Random.Range(0, gruntSounds.Length)];
            playerAS.clip = randomGruntSound;
            playerAS.Play();

            stunTimer = 0; // starts the stun timer
            moveSpeed = 0; // makes the player immobolized after the stun
            // Needs a BonusLevelCameraFollow on the main camera.
            Camera.main.GetComponent<BonusLevelCameraFollow>().DoShake(); // triggers the camera shaking effect
            hasCollided = true;
        }
    }

    /* Player stays on a pedestrian trigger */
    private void OnTriggerStay(Collider other) 
    {
        if (other.gameObject.tag == "Pedestrian" && hasCollided)
        {
        }
    }
}
