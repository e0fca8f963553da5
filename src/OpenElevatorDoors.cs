/*
 * Opens the elevator doors once the ElevatorSwitch found on the object named Switch reports
 * active. From then on, every frame hides the door-split object and sets both door animators'
 * PlayerNear trigger. haveDoorsOpened limits the opening sound to a single play.
 */
using UnityEngine;

public class OpenElevatorDoors : MonoBehaviour
{
    public Animator leftAnim;
    public Animator rightAnim;
    public GameObject elevatorDoorSplit;

    private AudioSource openDoors;

    private bool haveDoorsOpened;

    private ElevatorSwitch elevatorSwitch;


    private void Start()
    {
        openDoors = GetComponent<AudioSource>();

        elevatorSwitch = GameObject.Find("Switch").GetComponent<ElevatorSwitch>();
    }

    private void Update()
    {

        if (elevatorSwitch.GetIsSwitchActive())
        {
            elevatorDoorSplit.SetActive(false);
            leftAnim.SetTrigger("PlayerNear");
            rightAnim.SetTrigger("PlayerNear");

            if(!haveDoorsOpened)
            {
                openDoors.Play();
                haveDoorsOpened = true;
            }
        }

    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Player")
        {
        }
    }
}
