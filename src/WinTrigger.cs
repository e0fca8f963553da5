using UnityEngine;

public class WinTrigger : MonoBehaviour
{
    private GameObject BLTimerPanel;
    private GameObject ProgressBarPanel;
    private GameObject[] pedestrians;
    private UIController theUIController;

    // Use this for initialization
    void Start ()
    {
        // Only pedestrians active when this Start runs are collected.
        pedestrians = GameObject.FindGameObjectsWithTag("Pedestrian");
        // These lookups need the exact object names, and GameObject.Find returns only active
        // objects.
        theUIController = GameObject.Find("Bonus Level Canvas").GetComponent<UIController>();
        BLTimerPanel = GameObject.Find("BL Timer Panel");
        ProgressBarPanel = GameObject.Find("Progress Bar Panel");
	}
	
	// Update is called once per frame
	void Update ()
    {
		
	}

    /* When the player collides with the win trigger, stop the game and pedestrians, switch panels accordingly */
    private void OnTriggerEnter(Collider other) 
    {
        if (other.gameObject.tag == "BLPlayer") 
        {
            /* Hard stop the pedestrians */
            for (int i = 0; i < pedestrians.Length; i++)
            {
                pedestrians[i].SetActive(false);
            }


            // Stops the faster music that UIController starts with 10 s left.
            theUIController.GetComponent<AudioSource>().Stop(); // stops the speed audio from playing 
            Time.timeScale = 0; // stop the game
            BLTimerPanel.SetActive(false);
            ProgressBarPanel.SetActive(false);
            // Adding infinity makes the timer infinite, so the lose check (timer <= 0) cannot fire
            // after a win.
            theUIController.BLGameTimer += float.PositiveInfinity;
            theUIController.WinPanel.SetActive(true); // switches the win panel
        }
    }
}
