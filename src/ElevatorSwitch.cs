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
        // GetKey stays true while Space is held, so the press is seen on the next physics step even
        // when its frame had none. switchFlipped keeps the sound and recolouring from repeating.
        if (Input.GetKey(KeyCode.Space) && !switchFlipped)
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
