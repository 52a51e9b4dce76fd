/*
 * Added by TutorialController to the floating power-up of step 5. The power-up destroys itself once
 * a plane has collected it; while step 5 is current, that moves the tutorial on to step 6.
 */
using UnityEngine;

public class FPUDestroy : MonoBehaviour
{
    private TutorialController tutorialController;

    private void Awake()
    {
        tutorialController = FindObjectOfType<TutorialController>();
    }

    private void OnDestroy()
    {
        if (TutorialController.currentTrigger == 5)
        {
            tutorialController.TriggerNext(6);
        }
    }
}
