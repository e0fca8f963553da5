using UnityEngine;

/* Contains all of the data for the pedestrians when they are moving */

public class PedestrianDataModel : MonoBehaviour
{
    // Times the pedestrian should wait when they are idle and how long they should patrol for  
    private float minPauseTime = 1f;
    /// <summary>
    /// Pause and patrol timers count up in every state; only the state machine resets them, as it
    /// enters the state that reads them.
    /// </summary>
    private float pauseTimer;
    private float maxPauseTime = 5f;
    private float minPatrolTime = 3f;
    /// <summary>
    /// Is public, so other scripts can write it as well as the reset below.
    /// </summary>
    public float patrolTimer;
    private float maxPatrolTime = 9f;
    /// <summary>
    /// Drawn once in Start from 2.5 to 6 s. The bubble shows once the message timer passes this and
    /// hides at twice it, e.g. 3 s gives hidden 0–3 s and shown 3–6 s.
    /// </summary>
    private float messageDisplayTime;
    private float messageTimer;
    private GameObject[] Pedestrians;

    // Use this for initialization
    void Start ()
    {
        // Randomly set at the game beginning when the pedestrians should display a thinking emoji
        messageDisplayTime = Random.Range(2.5f, 6f);
	}
	
	// Update is called once per frame
	void Update ()
    {
        // Timers are always counting
        pauseTimer += Time.deltaTime;
        patrolTimer += Time.deltaTime;
        messageTimer += Time.deltaTime;
	}

    /* Getter functions for the timers and randomly generated time data */
    public float GetMinPauseTime() 
    {
        // These bounds feed float Random.Range, so both ends can be returned.
        return minPauseTime;
    }

    public float GetMaxPauseTime() 
    {
        return maxPauseTime;
    }

    public float GetMinPatrolTime() 
    {
        return minPatrolTime;
    }

    public float GetMaxPatrolTime() 
    {
        return maxPatrolTime;
    }

    public float GetPauseTimer() 
    {
        return pauseTimer;
    }

    public float GetPatrolTimer() 
    {
        return patrolTimer;
    }

    public float GetMessageDisplayTime() 
    {
        return messageDisplayTime;
    }

    public float GetMessageTimer() 
    {
        return messageTimer;
    }

    /* Reset timers for the pedestrian states after a random amount of time */
    public void ResetPauseTimer() 
    {
        pauseTimer = 0;
    }

    public void ResetPatrolTimer() 
    {
        patrolTimer = 0;
    }

    public void ResetMessageTimer() 
    {
        messageTimer = 0;
    } 

}
