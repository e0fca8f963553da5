/*
 * Plays a one-shot explosion and shows the win panel waitTime seconds later. StartExplosions
 * starts the effects, destroys the tower and charge, and sets the flag and timer that Update
 * checks each frame.
 */
using UnityEngine;

public class PlayerStartExplode : MonoBehaviour
{
    public GameObject Explosions;
    public GameObject CellTower;
    public GameObject C4;
    public GameObject WinPanel;
    public bool hasExploded;
    public float timer;
    public float waitTime = 5;
    public AudioSource chargeSound;
    AudioSource explosionAS;

    // Start is called before the first frame update
    void Start()
    {
        explosionAS = Explosions.GetComponent<AudioSource>();
    }

    // Update is called once per frame
    void Update()
    {
        timer += Time.deltaTime;
        if (timer >= waitTime && hasExploded)
        {
            WinPanel.SetActive(true);
        }
    }

    public void StartExplosions()
    {
        Explosions.SetActive(true);
        explosionAS.Play();
        Destroy(CellTower);
        Destroy(C4);
        // Update has counted since scene start, so zeroing here times the win-panel delay from the
        // explosion itself.
        timer = 0;
        hasExploded = true;

        Destroy(Explosions, 4f);
    }

    public void PlayChargeSound()
    {
        chargeSound.Play();
    }
}
