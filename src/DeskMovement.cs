using UnityEngine;

/*  Desk trail elements
 *  Contains rotation, movement and AI collision confitions
 *  Prevents player gaining excessive speed and spinning indefinitely 
 * */

public class DeskMovement : MonoBehaviour
{
    // Rigid body of desk, constraints 
    private Rigidbody deskRB;
    /// <summary>
    /// The untouched desk may only slide in the horizontal plane; rotation and height stay fixed.
    /// </summary>
    RigidbodyConstraints notTouched = RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionY;
    RigidbodyConstraints killRotation = RigidbodyConstraints.FreezeRotation;
    RigidbodyConstraints killYPosition = RigidbodyConstraints.FreezePositionY;

    // Checks if the security guard has triggered the desk to slide towards camera
    public bool secGuardTouched = false;

    //Gives desk random velocity and direction after it has been given a force by the security guard
    private float randomTorqueX;
    private float randomTorqueY;
    private float randomTorqueZ;

	// Use this for initialization
	void Start ()
    {
        deskRB = gameObject.GetComponent<Rigidbody>();
	}

    /* Adjusts the rigidbody for desk upon restart of level */
    private void OnLevelWasLoaded()
    {
        // deskRB is also assigned in Start, so a desk that gets no load message still has it.
        deskRB = gameObject.GetComponent<Rigidbody>();
        deskRB.constraints = notTouched;

    }

    // Update is called once per frame
    void Update ()
    {
     
    }

  
    private void OnCollisionEnter(Collision other) 
    {
        /* Desk collides with player collider, desk is constrained to stop player rotation and
         * in some scenarios, constrained to stop player speeding off, if the line of travel is not 90 or 180 degress */
        if (other.gameObject.tag == "Player") 
        {
            // if player is moving fowards or backwards
            if (Vector3.Dot(this.gameObject.transform.right, other.transform.right) > -0.9f
                && Vector3.Dot(this.gameObject.transform.right, other.transform.right) < 0.1f)
            {
                // The three direction tests do not overlap, so at most one constraint set applies
                // per hit.
                deskRB.constraints = RigidbodyConstraints.FreezePositionZ | killRotation | killYPosition;
            }

            // if player is moving left, constrain them and don't let them spin
            if (Mathf.Approximately(Vector3.Dot(this.gameObject.transform.right, other.transform.right), 1f))
            {
                deskRB.constraints = RigidbodyConstraints.FreezePositionX | killRotation | killYPosition;
            }

            // if player is moving right, constrain them and don't let them spin
            if (Mathf.Approximately(Vector3.Dot(this.gameObject.transform.right, -other.transform.right), 1f))
            {
                // Same as above with the player's right axis reversed, i.e. the axes are opposite
                // (Approximately allows for rounding in turned axes).
                deskRB.constraints = RigidbodyConstraints.FreezePositionX | killRotation | killYPosition;
            }
        }

        /* After an offset timer from when the desk is touched by the security guard, launch the desk into air
         * With random vectors in x and z, reset the doors constraints so they can be smashed through
         * Player and Desk collisions disabled once desk is touched by security guard, to improve performance, and trigger lose condition*/
        if (other.gameObject.tag == "SecurityGuard") 
        {
            // The int overloads return whole numbers and exclude the max, e.g. -300 to 599.
            randomTorqueX = Random.Range(-300,600);
            randomTorqueY = Random.Range(-500, 1000);
            randomTorqueZ = Random.Range(-300, 600);
            // Constraints are cleared first, because a frozen Y position would cancel the upward
            // force.
            gameObject.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;
            gameObject.GetComponent<Rigidbody>().AddForce(50, 8000, 50);
            gameObject.GetComponent<Rigidbody>().AddTorque(randomTorqueX, randomTorqueY, randomTorqueZ);            
            // Turning off the collider stops any further collision events for this desk; it is
            // removed 3 s later in scaled time.
            gameObject.GetComponent<Collider>().enabled = false;
            Destroy(gameObject, 3); 
        }

        /* When desk hits another desk, they stop on top of each other (low performance risk) */
        if (other.gameObject.tag == "Desk") 
        {
            // Allows a horizontal slide only, so desks that hit each other do not spin or lift.
            deskRB.constraints = killRotation | killYPosition;
        }

    }

    /* Reset the desk constraints when the player collides with an object */
    private void OnCollisionExit(Collision other) 
    {
        if (other.gameObject.tag == "Player") 
        {
            // Back to horizontal sliding once the player's contact ends.
            deskRB.constraints = notTouched;
        }

        if (other.gameObject.tag == "Desk") 
        {
            deskRB.constraints = killRotation | killYPosition;
        }

        // when the security guard hits the desk, the desk doesn't move back (bugs)
        if (other.gameObject.tag == "SecurityGuard") 
        {
            deskRB.constraints = RigidbodyConstraints.None; 
        }
    }

}
