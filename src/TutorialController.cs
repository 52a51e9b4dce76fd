/*
 * Scripts the tutorial as numbered steps. For each step, TriggerNext spawns an island or a
 * floating power-up under the GameManager and shows its explanation in a TextMeshPro label. The
 * current step is kept in the static currentTrigger and set through the public TriggerNext, and
 * Start begins at step 0. Each frame, Update shows the closing text when the step is 6. Otherwise
 * it ends the tutorial as lost once Player1 owns no islands. Either way it reveals the return
 * button.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class TutorialController : MonoBehaviour
{
    public GameManager gameManager;
    /// <summary>
    /// Static, so one value is shared across instances and outlives this one; -1 marks a lost
    /// tutorial and 7 a finished one.
    /// </summary>
    public static int currentTrigger = 0;
    public Button returnButton;

    public GameObject TutorialTextObject;
    private TextMeshPro tutorialText;
    private string FirstIslandText = "This is your island. Armies will continue to grow as long as you own it. Tap to select. " +
       "\nYou can also drag a box over an island (or multiple islands) to select them.";
    private string NeutralIslandText = "This is a neutral island. Tap this island with your island selected to attack." +
        " You will send half of your available armies to attack. If you have more armies, the island becomes yours. ";
    private string EnemyIslandText = "This is an enemy island. It will generate armies over time. Attack it by selecting" +
        " your islands and tapping this island.";
    private string NeutralPowerUpText = "This island has 40 bonus armies that will be awarded when you take the island.";
    private string NeutralPowerUpGenText = "This island will give double army generation to whomever owns it.";
    private string FloatingPowerUpText = "This powerup requires 20 planes to attack. A successful plane will recieve 20 additional armies and be returned home.";
    private string FinalText = "Congratulations! You have completed the tutorial!" +
        "\nBest of luck defeating many more foes in your future.";
    private string LoseText = "If the enemy takes all your islands you will lose. Please quit and try again.";

    private void Awake()
    {
        // Replaces any reference assigned in the inspector with the first GameManager found in the
        // scene; every step spawns through it.
        gameManager = FindObjectOfType<GameManager>();
        tutorialText = TutorialTextObject.GetComponent<TextMeshPro>();
        // Hidden until Update reaches the finished or lost state.
        returnButton.gameObject.SetActive(false);
    }

    // Start is called before the first frame update
    private void Start()
    {
        // Runs step 0 in Start rather than Awake, so every Awake in the scene, including the
        // GameManager's, has already finished.
        TriggerNext(0);
    }

    // Update is called once per frame
    private void Update()
    {
        // Complete Case
        if (currentTrigger == 6)
        {
            // Moving to 7 at once makes this branch run a single time; on later frames only the
            // lose check below applies.
            tutorialText.text = FinalText;
            currentTrigger = 7;
            returnButton.gameObject.SetActive(true);
        }
        // Lose Case
        else if (gameManager.GetIslands(OwnerData.Owner.Player1).Length < 1)
        {
            // This runs on every frame without Player1 islands except the one that handles step 6,
            // rewriting the same text and keeping currentTrigger at -1.
            tutorialText.text = LoseText;
            currentTrigger = -1;
            returnButton.gameObject.SetActive(true);
        }
    }

    public void ReturnClick()
    {
        LevelManager.LoadLevel("01a Start Menu");
    }

    // Spawns the next tutorial island or powerup and shows its explanation
    public void TriggerNext(int trigger)
    {
        // Stored before spawning so Update sees the new step even for case 6, which spawns
        // nothing.
        currentTrigger = trigger;
        switch (trigger)
        {
            // Player Island Case
            case 0:
                Vector3 newPosition = new Vector3(-100, -50f, 0);
                var island = Instantiate(gameManager.islandPrefab, newPosition, Quaternion.identity, gameManager.transform).GetComponent<IslandController>();
                gameManager.SetInitOwners(island, 1);
                // Only the player's island gets FirstIslandSelect; the later islands get
                // TutorialTemplate.
                island.gameObject.AddComponent<FirstIslandSelect>();
                tutorialText.text = FirstIslandText;
                break;
            // Neutral Island Case
            case 1:
                Vector3 newPosition2 = new Vector3(150, -50f, 0);
                var island2 = Instantiate(gameManager.islandPrefab, newPosition2, Quaternion.identity, gameManager.transform).GetComponent<IslandController>();
                gameManager.SetInitOwners(island2, 10);
                island2.gameObject.AddComponent<TutorialTemplate>();
                // The island gets size 30 with 30 armies. By the rule in NeutralIslandText, half
                // the selected armies are sent, so 62 armies on the attacking island send 31, one
                // more than the 30 held.
                island2.SetIslandSize(30);
                island2.SetArmies(30);
                tutorialText.text = NeutralIslandText;
                break;
            // Enemy Island Case
            case 2:
                Vector3 newPosition3 = new Vector3(-150, 250f, 0);
                var island3 = Instantiate(gameManager.islandPrefab, newPosition3, Quaternion.identity, gameManager.transform).GetComponent<IslandController>();
                // Owned by Player2 directly instead of through SetInitOwners, then given the same
                // size and armies as the neutral island.
                island3.SetOwner(OwnerData.Owner.Player2);
                island3.SetIslandSize(30);
                island3.SetArmies(30);
                island3.gameObject.AddComponent<TutorialTemplate>();
                tutorialText.text = EnemyIslandText;
                break;
            // Neutral PU Case
            case 3:
                Vector3 newPosition4 = new Vector3(150, 250f, 0);
                var island4 = Instantiate(gameManager.islandPrefab, newPosition4, Quaternion.identity, gameManager.transform).GetComponent<IslandController>();
                island4.gameObject.AddComponent<TutorialTemplate>();
                island4.SetIslandSize(50);
                // The owner is set to None explicitly before the armies and the Plus40 power-up
                // are applied.
                island4.SetOwner(OwnerData.Owner.None);
                island4.SetArmies(30);
                island4.AddPowerUp(IslandController.PowerUp.Plus40);
                tutorialText.text = NeutralPowerUpText;
                break;
            // Neutral PUG Case
            case 4:
                Vector3 newPosition5 = new Vector3(250, 150f, 0);
                var island5 = Instantiate(gameManager.islandPrefab, newPosition5, Quaternion.identity, gameManager.transform).GetComponent<IslandController>();
                island5.gameObject.AddComponent<TutorialTemplate>();
                island5.SetIslandSize(50);
                island5.SetOwner(OwnerData.Owner.None);
                island5.SetArmies(30);
                // Same setup as step 3 but with the DoubleGen power-up.
                island5.AddPowerUp(IslandController.PowerUp.DoubleGen);
                tutorialText.text = NeutralPowerUpGenText;
                break;
            // FPU Case
            case 5:
                Vector3 newPosition6 = new Vector3(-250, 150f, 0);
                // Uses the floating power-up prefab instead of an island, and attaches FPUDestroy
                // where islands get TutorialTemplate.
                var fpu = Instantiate(gameManager.FPUPrefab, newPosition6, Quaternion.identity, gameManager.transform).GetComponent<FloatingPowerUpController>();                
                fpu.gameObject.AddComponent<FPUDestroy>();
                fpu.SetPowerUpAvailable(FloatingPowerUpController.FloatingPowerUp.Plus20);
                tutorialText.text = FloatingPowerUpText;
 
                break;
            // Nothing is spawned; Update sees currentTrigger at 6 on its next frame and shows the
            // final text.
            case 6:
                // Done Case
                break;
        }
    }
}
