/*
 * Added by TutorialController to the player's island at step 0. Once the island is selected, by a
 * tap or by a box, it moves the tutorial on to step 1.
 */
using UnityEngine;

public class FirstIslandSelect : MonoBehaviour
{
    private IslandController island;
    private TutorialController tutorialController;

    private void Awake()
    {
        island = GetComponent<IslandController>();
        tutorialController = FindObjectOfType<TutorialController>();
    }

    private void Update()
    {
        // Only while step 0 is current, so the tutorial moves on once.
        if (TutorialController.currentTrigger == 0 && island.IsSelected)
        {
            tutorialController.TriggerNext(1);
        }
    }
}
