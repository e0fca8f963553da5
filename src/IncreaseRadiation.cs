/*
 * Plays a sound while the player is inside this trigger and raises the fill of the RadBarFill
 * image on every physics step they stay. GameUIController watches that fill to start the bonus
 * level.
 */
using UnityEngine;
using UnityEngine.UI;

public class IncreaseRadiation : MonoBehaviour
{
    private Image radBar;
    public float radBarIncreaseAmount = 0.35f;

    
    

    private AudioSource radiationAS;

    void Start()
    {
        radiationAS = gameObject.GetComponent<AudioSource>();
    }

    void Update()
    {
        
    }

    private void OnTriggerEnter(Collider other)
    {
        if(other.gameObject.tag == "Player")
        {
            radiationAS.Play();
        }
    }

    private void OnTriggerStay(Collider other)
    {
        if (other.gameObject.tag == "Player")
        {
            radBar = GameObject.FindWithTag("RadBarFill").GetComponent<Image>();
            

            // The rate is per second. At the default 0.35, an empty bar fills after about 2.9 s
            // inside the trigger.
            radBar.fillAmount += (Time.deltaTime * radBarIncreaseAmount);
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.gameObject.tag == "Player")
        {
              radiationAS.Stop();
        }
    }
}
