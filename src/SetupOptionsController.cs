/*
 * Runs the match setup screen. On start it copies the saved intercept, mode, difficulty and
 * player-count settings into the UI controls, and on save it writes them back and loads the game
 * scene. Any change of mode or player count rebuilds the preview of player planes. The rebuild
 * destroys every child of both team panels and creates one TeamPlaneController per player on the
 * left or right panel according to mode. The player-count dropdown index is the count minus 2, so
 * indexes 0, 1 and 2 stand for 2, 3 and 4 players.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class SetupOptionsController : MonoBehaviour
{
    public Toggle interceptToggle;
    public Dropdown modeDropDown;
    public Dropdown difficultyDropDown;
    public Dropdown numPlayersDropDown;

    public GameObject LeftTeamPanel;
    public GameObject RightTeamPanel;
    /// <summary>
    /// The prefab must carry TeamPlaneController, Image and Button components, because GetComponent
    /// results here and in TeamPlaneController are used without null checks.
    /// </summary>
    public GameObject TeamPlanePrefab;

    public LevelManager LevelManager;

    // Start is called before the first frame update
    void Start()
    {
        interceptToggle.isOn = PlayerPrefsManager.GetIntercepts();
        modeDropDown.value = PlayerPrefsManager.GetMode();
        difficultyDropDown.value = PlayerPrefsManager.GetDifficulty();
        // A stored count of 4 becomes index 2; SaveAndExit adds the 2 back.
        numPlayersDropDown.value = PlayerPrefsManager.GetNumPlayers() - 2;

        SetupTeamPlanes();
    }

    public void SaveAndExit()
    {
        // Save preferences
        PlayerPrefsManager.SetIntercepts(interceptToggle.isOn);
        PlayerPrefsManager.SetMode(modeDropDown.value);
        PlayerPrefsManager.SetDifficulty(difficultyDropDown.value);
        // Index 2 is saved as 4 players.
        PlayerPrefsManager.SetNumPlayers(numPlayersDropDown.value + 2);

        LevelManager.LoadLevel("02 Game");
    }

    // Teams mode locks the num players dropdown
    public void ModeChange(int mode)
    {
        // Mode 1 is teams: it forces a fixed dropdown value and disables the control, and any
        // other mode enables it again.
        if (mode == 1)
        {
            numPlayersDropDown.value = 3;
            numPlayersDropDown.enabled = false;
        } else
        {
            numPlayersDropDown.enabled = true;
        }
        SetupTeamPlanes();
    }

    // Change number of players displayed
    public void PlayerChanges(int players)
    {
        // Rebuilds from the dropdowns' current values, which already hold the new selection when a
        // Dropdown change event fires.
        SetupTeamPlanes();
    }

    // Use the mode and player settings to spawn in the appropriate number of team plane controllers on the correct sides
    private void SetupTeamPlanes()
    {
        // Clear panels
        foreach (Transform child in LeftTeamPanel.transform)
        {
            // Destroy takes effect at the end of the frame, so the old children stay in the panel
            // while the new planes are added; iterating is fine because nothing is detached
            // mid-loop.
            Destroy(child.gameObject);
        }
        foreach (Transform child in RightTeamPanel.transform)
        {
            Destroy(child.gameObject);
        }

        // Always create Player1
        var P1Plane = Instantiate(TeamPlanePrefab, LeftTeamPanel.transform).GetComponent<TeamPlaneController>();
        P1Plane.SetOwner(OwnerData.Owner.Player1);

        // Free-for-all puts P1 and P4 on the left and P2 and P3 on the right.
        if (modeDropDown.value == 0) // FFA
        {
            // Always create player 2 / P2
            var P2Plane = Instantiate(TeamPlanePrefab, RightTeamPanel.transform).GetComponent<TeamPlaneController>();
            P2Plane.SetOwner(OwnerData.Owner.Player2);            

            // If the player chooses a 3-player or 4-player game, create Player3
            if (numPlayersDropDown.value >= 1)
            {
                var P3Plane = Instantiate(TeamPlanePrefab, RightTeamPanel.transform).GetComponent<TeamPlaneController>();
                P3Plane.SetOwner(OwnerData.Owner.Player3);

                // Move plane down to maintain center
                RectTransform P3RT = P3Plane.GetComponent<RectTransform>();
                // Anchors at bottom centre, then places the plane 120 units above the parent's
                // bottom edge. With a 600-unit-tall parent, y = 120 - 300 = -180, which lands
                // there when the parent's pivot is centred.
                P3RT.anchorMin = new Vector2(0.5f, 0.0f);
                P3RT.anchorMax = new Vector2(0.5f, 0.0f);
                P3RT.localPosition = new Vector2(0f, 120 - P3RT.parent.GetComponent<RectTransform>().rect.height / 2);

                // If the player chooses a 4-player game, create Player4
                if (numPlayersDropDown.value >= 2)
                {
                    var P4Plane = Instantiate(TeamPlanePrefab, LeftTeamPanel.transform).GetComponent<TeamPlaneController>();
                    P4Plane.SetOwner(OwnerData.Owner.Player4);

                    RectTransform P4RT = P4Plane.GetComponent<RectTransform>();
                    P4RT.anchorMin = new Vector2(0.5f, 0.0f);
                    P4RT.anchorMax = new Vector2(0.5f, 0.0f);
                    P4RT.localPosition = new Vector2(0f, 120 - P4RT.parent.GetComponent<RectTransform>().rect.height / 2);
                }
            }
        }
        else if (modeDropDown.value == 1) // Teams
        {
            // In team mode, P1 will be on top left, so no need for anchor changes
            var P2Plane = Instantiate(TeamPlanePrefab, LeftTeamPanel.transform).GetComponent<TeamPlaneController>();
            P2Plane.SetOwner(OwnerData.Owner.Player2);

            RectTransform P2RT = P2Plane.GetComponent<RectTransform>();
            // Top-centre anchoring with y = 410 - height/2; for a 600-unit parent that is 410 -
            // 300 = 110.
            P2RT.anchorMin = new Vector2(0.5f, 1.0f);
            P2RT.anchorMax = new Vector2(0.5f, 1.0f);
            P2RT.localPosition = new Vector2(0f, 410 - P2RT.parent.GetComponent<RectTransform>().rect.height / 2);

            var P3Plane = Instantiate(TeamPlanePrefab, RightTeamPanel.transform).GetComponent<TeamPlaneController>();
            P3Plane.SetOwner(OwnerData.Owner.Player3);
            // P3 keeps the prefab's default position while P4 is moved, so the right panel mirrors
            // the left.
            var P4Plane = Instantiate(TeamPlanePrefab, RightTeamPanel.transform).GetComponent<TeamPlaneController>();
            P4Plane.SetOwner(OwnerData.Owner.Player4);

            RectTransform P4RT = P4Plane.GetComponent<RectTransform>();
            P4RT.anchorMin = new Vector2(0.5f, 1.0f);
            P4RT.anchorMax = new Vector2(0.5f, 1.0f);
            P4RT.localPosition = new Vector2(0f, 410 - P4RT.parent.GetComponent<RectTransform>().rect.height / 2);
        }
        else if (modeDropDown.value == 2) // 1v1
        {
            // In singles mode, P1 will be in middle left, so no need for anchor changes
            var P2Plane = Instantiate(TeamPlanePrefab, RightTeamPanel.transform).GetComponent<TeamPlaneController>();
            P2Plane.SetOwner(OwnerData.Owner.Player2);

            if (numPlayersDropDown.value >= 1)
            {
                var P3Plane = Instantiate(TeamPlanePrefab, RightTeamPanel.transform).GetComponent<TeamPlaneController>();
                P3Plane.SetOwner(OwnerData.Owner.Player3);

                RectTransform P3RT = P3Plane.GetComponent<RectTransform>();
                P3RT.anchorMin = new Vector2(0.5f, 1.0f);
                P3RT.anchorMax = new Vector2(0.5f, 1.0f);
                P3RT.localPosition = new Vector2(0f, 410 - P3RT.parent.GetComponent<RectTransform>().rect.height / 2);

                if (numPlayersDropDown.value >= 2)
                {
                    var P4Plane = Instantiate(TeamPlanePrefab, RightTeamPanel.transform).GetComponent<TeamPlaneController>();
                    P4Plane.SetOwner(OwnerData.Owner.Player4);

                    RectTransform P4RT = P4Plane.GetComponent<RectTransform>();
                    P4RT.anchorMin = new Vector2(0.5f, 1.0f);
                    P4RT.anchorMax = new Vector2(0.5f, 1.0f);
                    // P4 uses 184 instead of 410, so it sits below P3: with a 600-unit parent, y =
                    // 184 - 300 = -116 against 110 for P3.
                    P4RT.localPosition = new Vector2(0, 184 - P4RT.parent.GetComponent<RectTransform>().rect.height / 2);
                }
            }
        }
    }

    public void Return()
    {
        LevelManager.LoadLevel("01a Start Menu");
    }
}
