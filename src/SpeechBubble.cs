using UnityEngine;

/* Thinking emoji over a pedestrian, enabled and disabled by PedestrianStateMachine.DisplayMessage */

public class SpeechBubble : MonoBehaviour
{
    // the bubble object drawn above the pedestrian's head
    public GameObject bubble;

    // shows the bubble while this component is enabled
    void OnEnable()
    {
        bubble.SetActive(true);
    }

    // hides the bubble again
    void OnDisable()
    {
        bubble.SetActive(false);
    }
}
