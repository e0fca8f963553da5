using UnityEngine;
using UnityEngine.SceneManagement;

public class StartScreen : MonoBehaviour
{
    AudioSource musicAS;

    // Start is called before the first frame update
    void Start()
    {
        musicAS = this.gameObject.GetComponent<AudioSource>();
        musicAS.Play();
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void StartButton()
    {
        // Loads by build index, so reordering the scenes in the build settings changes which scene
        // this opens.
        SceneManager.LoadScene(14);
    }
}
