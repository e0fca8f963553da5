/*
 * Plays this object's AudioSource once when the scene starts; ShowSplit turns the assigned
 * door-split object back on when called.
 */
using UnityEngine;

public class EntranceElevator : MonoBehaviour
{
    private AudioSource entranceElevatorAS;

    public GameObject elevatorDoorSplit;

    void Start()
    {
        entranceElevatorAS = gameObject.GetComponent<AudioSource>();

        entranceElevatorAS.Play();
    }

    private void Update()
    {
        
    }
    
    public void ShowSplit()
    {
        elevatorDoorSplit.SetActive(true);
    }



}
