/*
 * Clears the island selection when the background is clicked, unless either Shift key is held.
 */
using UnityEngine;

public class BackgroundClick : MonoBehaviour {

	public GameManager gameManager;

    // Set gameManager.
	void Awake () {
        gameManager = FindObjectOfType<GameManager>();
    }


    // Reset selections
    private void OnMouseDown()
    {
        if (!Input.GetKey(KeyCode.RightShift) && !Input.GetKey(KeyCode.LeftShift))
        {
            gameManager.ClearSelections();
        }
    }

}
