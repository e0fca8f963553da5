using UnityEngine;

public class C4Script : MonoBehaviour
{

    public Animator PlayerAnim;
    public AudioSource chargeSound;

    // Use this for initialization
    void Start ()
    {

    }

    // Update is called once per frame
    void Update () {

    }

    /// <summary>
    /// Sets the "ChargePlaced" trigger; the Animator controller needs a trigger parameter with this
    /// exact name.
    /// </summary>
    public void MakePlayerRun()
    {
        //at end of animation so it can run after
        PlayerAnim.SetTrigger("ChargePlaced");
    }

    public void PlayChargeSound()
    {
        chargeSound.Play();
    }
}
