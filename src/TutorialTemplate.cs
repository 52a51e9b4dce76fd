/*
 * Added by TutorialController to the island of each of steps 1 to 4. Once Player1 takes the island
 * while its step is still the current one, it moves the tutorial on to the next step.
 */
using UnityEngine;

public class TutorialTemplate : MonoBehaviour
{
    private int step;
    private IslandController island;
    private TutorialController tutorialController;

    private void Awake()
    {
        // TriggerNext stores the new step before it spawns the island, so it is the current one.
        step = TutorialController.currentTrigger;
        island = GetComponent<IslandController>();
        tutorialController = FindObjectOfType<TutorialController>();
    }

    private void Update()
    {
        if (TutorialController.currentTrigger == step && island.owner == OwnerData.Owner.Player1)
        {
            tutorialController.TriggerNext(step + 1);
        }
    }
}
