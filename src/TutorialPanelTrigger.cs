using UnityEngine;

/// <summary>
/// One of floor 1's tutorial triggers. The first time the player walks in after a load, it opens
/// its panel on the kept game canvas and stops time; the panel's Continue button sets it back.
/// </summary>
public class TutorialPanelTrigger : MonoBehaviour
{
    // Name of the panel under the "Canvas (1)" object, e.g. "LampPanel"
    [SerializeField] private string panelName;

    private bool hasShown = false;

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Player" && !hasShown)
        {
            // A scene object cannot hold a reference into the kept canvas, so the panel is found
            // by name under it.
            GameUIController.gUIController.transform.Find(panelName).gameObject.SetActive(true);
            Time.timeScale = 0.0f;
            hasShown = true;
        }
    }
}
