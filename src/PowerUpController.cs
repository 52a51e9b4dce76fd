/*
 * Drives this object's Animator: a one-shot trigger when a power-up is gained and a lasting bool
 * for whether it is owned.
 */
using UnityEngine;

public class PowerUpController : MonoBehaviour
{
    Animator anim;

    // Start is called before the first frame update
    void Start()
    {
        anim = GetComponent<Animator>();
    }

    public void PowerUpAchieved()
    {
        anim.SetTrigger("PowerUpAchieved");
    }

    public void PowerUpOwned(bool value)
    {
        anim.SetBool("PowerUpOwned", value);
    }
}
