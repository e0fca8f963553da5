using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The guard heads for the player every frame and ends the run when it touches the player.
/// </summary>
public class SecurityGuard : MonoBehaviour
{
    public bool playerCaught;

    GameObject[] pathNodes;
    public GameObject[] tutorialPanels;

    GameObject[] desks;

    GameObject CaughtPanel;

    NavMeshAgent myNavAgent;
    GameObject player;

    AudioSource alarmAS;

    // Start is called before the first frame update
    void Start()
    {
        myNavAgent = this.gameObject.GetComponent<NavMeshAgent>();

        alarmAS = this.gameObject.GetComponent<AudioSource>();

        //Finds an object in the active scene. Since we don't want to call Find() what is inactive.
        CaughtPanel = GameController.gController.CaughtPanel;
    }

    /// <summary>
    /// The player, nodes and desks are looked up again after each load, because the old references
    /// pointed into the unloaded scene.
    /// </summary>
    private void OnLevelWasLoaded()
    {
        //Finds an object in the active scene
        player = GameObject.FindWithTag("Player");
        //Finds all objects with that tag in the active level
        pathNodes = GameObject.FindGameObjectsWithTag("PathNode");
        //Finds all objects with that tag in the active level
        desks = GameObject.FindGameObjectsWithTag("Desk");

        for (int i = 0; i < pathNodes.Length; i++)
        {
            Physics.IgnoreCollision(this.gameObject.GetComponent<Collider>(), pathNodes[i].GetComponent<Collider>());
        }

        // Only build index 2 has tutorial panels to pass through; tutorialPanels is set in the
        // Inspector and must hold colliders.
        if (SceneManager.GetActiveScene().buildIndex == 2)
        {
            for (int i = 0; i < tutorialPanels.Length; i++)
            {
                Physics.IgnoreCollision(this.gameObject.GetComponent<Collider>(), tutorialPanels[i].GetComponent<Collider>());
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        // SetDestination is only valid on an enabled agent, so a disabled guard stays where it is.
        if (myNavAgent.isActiveAndEnabled == true)
        {
            myNavAgent.SetDestination(player.transform.position);
        }

    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Player")
        {
            // Setting timeScale to 0 stops the game. Whatever resumes the game has to set it back,
            // or everything stays frozen.
            Time.timeScale = 0;
            GameController.gController.CaptureCounter++;
            alarmAS.Stop();
            CaughtPanel.SetActive(true);
            playerCaught = true;
        }
    }
}
