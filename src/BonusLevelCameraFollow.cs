using UnityEngine;

/*  Camera follow modified to move side to side with the player for the bonus levels
 */ 

public class BonusLevelCameraFollow : MonoBehaviour
{
    private GameObject player;
    public bool Shaking; // camera shaking variables
    private float ShakeDecay;
    private float ShakeIntensity;
    private Vector3 OriginalPos;
    private Quaternion OriginalRot;

    // Use this for initialization
    void Start()
    {
        Shaking = false;
        player = GameObject.FindWithTag("BLPlayer");
    }

    // Update is called once per frame
    void Update()
    {
        // sticks to player on x axis only
        if (player)
        {
            transform.position = new Vector3(player.transform.position.x, transform.position.y, transform.position.z);
        }

        // camera shaking effect when the player collides with a pedestrian in bonus level 1
        if (ShakeIntensity > 0)
        {
            // While shaking, this overwrites the x follow above, so the camera holds the spot
            // captured by DoShake instead of tracking the player.
            transform.position = OriginalPos + Random.insideUnitSphere * ShakeIntensity;
            transform.rotation = new Quaternion(OriginalRot.x + Random.Range(-ShakeIntensity, ShakeIntensity) * .2f,
                                                OriginalRot.y + Random.Range(-ShakeIntensity, ShakeIntensity) * .2f,
                                                OriginalRot.z + Random.Range(-ShakeIntensity, ShakeIntensity) * .2f,
                                                OriginalRot.w + Random.Range(-ShakeIntensity, ShakeIntensity) * .2f);
            // Decay is per frame, not per second: 0.3 falling by 0.02 gives about 15 frames of
            // shake, so it is shorter at higher frame rates.
            ShakeIntensity -= ShakeDecay;

        }
        else if (Shaking)
        {
            Shaking = false;
        }
    }

    /// <summary>
    /// Stores the current pose as the centre of the shake; call it after the camera is where it
    /// should shake from.
    /// </summary>
    public void DoShake()
    {
        OriginalPos = transform.position;
        OriginalRot = transform.rotation;
        ShakeIntensity = .3f;
        ShakeDecay = .02f;
        Shaking = true;
    }
}
