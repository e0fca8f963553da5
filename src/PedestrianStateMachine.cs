using System.Collections.Generic;
using UnityEngine;

/* Handles the movement of pedestrians using a state machine from IDLE to PATROL while the game is active */

public class PedestrianStateMachine : MonoBehaviour 
{
    // State declarations for the pedestrian movement
    enum PedestrianStates
    {
        IDLE, // pedestrian rotates to a random direction
        PATROL // pedestrian moves forward
    };

    private PedestrianStates curState;
    private PedestrianDataModel thePedestrian; // reference to the data
    private float patrolTime;
    private float pauseTime;
	
    // dictionary for the states
    Dictionary<PedestrianStates, System.Action> fsm = new Dictionary<PedestrianStates, System.Action>();

    // Use this for initialization
    void Start ()
    {
        // Needs a PedestrianDataModel on the same object; every state reads its timers.
        thePedestrian = gameObject.GetComponent<PedestrianDataModel>();

        // adds a key and value to the dictionary
        fsm.Add(PedestrianStates.IDLE, StateIdle);
        // Every state must have an entry, since Update indexes the dictionary with curState and a
        // missing key throws.
        fsm.Add(PedestrianStates.PATROL, StatePatrol);

        // set the pedestrians default state to patrol
        SetState(PedestrianStates.PATROL);
        // random amount of time for pedestrian to move, drawn once per patrol
        patrolTime = Random.Range(thePedestrian.GetMinPatrolTime(), thePedestrian.GetMaxPatrolTime());

        // makes the pedestrian face a random direction
        Vector3 temp = transform.eulerAngles;
        // The int overload gives whole degrees from 0 to 359.
        temp.y = Random.Range(0, 360);
        transform.eulerAngles = temp;
    }

    // Update is called once per frame
    void Update ()
    {
        // runs the action for the current state
        if (fsm[curState] != null) fsm[curState]();
        else SetState(PedestrianStates.IDLE);
    }

    /* Handles the pedestrians hit detection */
    private void OnCollisionEnter(Collision other) 
    {
        // if pedestrian hits a player or other pedestrian, they will bounce off in opposite directions
        if (other.gameObject.tag == "BLPlayer") 
        {
           // Each of the three tags turns the pedestrian exactly 180 degrees.
           Vector3 temp = transform.eulerAngles;
           temp.y = transform.eulerAngles.y + 180f;
           transform.eulerAngles = temp;
        }

        // if pedestrian hits a wall, bounce off
        if (other.gameObject.tag == "Wall")
        {
            Vector3 temp = transform.eulerAngles;
            temp.y = transform.eulerAngles.y + 180f;
            transform.eulerAngles = temp;
        }

        if (other.gameObject.tag == "Pedestrian") 
        {
            // Both pedestrians get this event, so each of them turns around.
            Vector3 temp = transform.eulerAngles;
            temp.y = transform.eulerAngles.y + 180f;
            transform.eulerAngles = temp;
        }

    }

    /* Displays a thinking emoji on top of the character to make them less like a statue */
    private void DisplayMessage()
    {
        // show emoji
        if (thePedestrian.GetMessageTimer() > thePedestrian.GetMessageDisplayTime())
        {
            // Needs a SpeechBubble component on this object.
            gameObject.GetComponent<SpeechBubble>().enabled = true;
        }

        // hide emoji
        if (thePedestrian.GetMessageTimer() > thePedestrian.GetMessageDisplayTime() * 2)
        {
            gameObject.GetComponent<SpeechBubble>().enabled = false;
            // Restarts the cycle with the same display time, because messageDisplayTime is drawn
            // only once.
            thePedestrian.ResetMessageTimer();
        }
    }

    /* Helper function for state transitions */
    private void SetState(PedestrianStates nextState) 
    {
        curState = nextState;
    }

    /* When pedestrian is IDLE, give them a random amount of time to stay idle and display a thinking emoji */
    private void StateIdle() 
    {
        // pauseTime is drawn once as the pause starts, so a pause lasts from 1 to 5 s.
        DisplayMessage();
        gameObject.transform.position = transform.position;

        // sets the next state to move forward
        if (thePedestrian.GetPauseTimer() > pauseTime) 
        {
            SetState(PedestrianStates.PATROL);
            // The patrol clock starts when PATROL is entered, not when the last patrol ended.
            thePedestrian.ResetPatrolTimer();
            patrolTime = Random.Range(thePedestrian.GetMinPatrolTime(), thePedestrian.GetMaxPatrolTime());

            // makes the pedestrian face a random direction
            Vector3 temp = transform.eulerAngles;
            temp.y = Random.Range(0, 360);
            transform.eulerAngles = temp;
        }

    }

    /* When pedestrian is PATROL, give them a random amount of time to move forward */
    private void StatePatrol() 
    {
        DisplayMessage();
        // Moves along local x at 1 unit per second.
        gameObject.transform.Translate(1f * Time.deltaTime, 0, 0);

        // sets next state to pause so the pedestrian doesn't do weird stuff
        if (thePedestrian.GetPatrolTimer() > patrolTime) 
        {
            SetState(PedestrianStates.IDLE);
            // Starts the idle clock at the switch so the pause is measured from now.
            thePedestrian.ResetPauseTimer();
            // a random amount of time for pedestrian to stand still
            pauseTime = Random.Range(thePedestrian.GetMinPauseTime(), thePedestrian.GetMaxPauseTime());
        }
    }

}
