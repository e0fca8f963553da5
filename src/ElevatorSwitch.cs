using UnityEngine;

/// <summary>
/// Lights the lift switch once per scene when the player presses Space inside its trigger. Other
/// scripts poll GetIsSwitchActive to open the lift.
/// </summary>
public class ElevatorSwitch : MonoBehaviour
{
    [SerializeField] private GameObject switchTop;

    [SerializeField] private GameObject elevatorLight;

    private bool isSwitchActive = false;
    private bool switchFlipped = false;
    private AudioSource switchAS;

    private void Start()
    {
        switchAS = gameObject.GetComponent<AudioSource>();
    }
    private void Update()
    {
      
    }

    private void OnTriggerStay(Collider other)
    {
        if(other.gameObject.tag == "Player")
        {
            PlayerInteraction();
        }
    }

    private void PlayerInteraction()
    {
        // GetKeyDown is true for only one frame, so the key press must land in a frame when
        // OnTriggerStay also runs. switchFlipped keeps the sound and recolouring from repeating.
        if (Input.GetKeyDown(KeyCode.Space) && !switchFlipped)
        {
            // Using .material makes a copy of the material for this renderer, so only this switch
            // and this light turn green.
            switchTop.GetComponent<Renderer>().material.color = Color.green;
            elevatorLight.GetComponent<Renderer>().material.color = Color.green;
            switchAS.Play();
            isSwitchActive = true;
            switchFlipped = true;
        }
    }

    public bool GetIsSwitchActive()
    {
        return isSwitchActive;
    }
}
