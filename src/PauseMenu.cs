/*
 * Pause menu that freezes time through timeScale, with Cancel toggling it. Restart resets the
 * board through the game manager and then unpauses.
 */
using UnityEngine;

public class PauseMenu : MonoBehaviour {

	public GameObject pausePanel;

	private static float lastTimeScale = 1;
	public GameManager gameManager;

	void Awake(){
		gameManager = FindObjectOfType<GameManager>();
	}

	void Update () {
		if (Input.GetButtonDown("Cancel")){
			TogglePause();
		}
	}


	public void TogglePause(){
		if (Time.timeScale == 0){
			SetPause(false);
		} else {
			SetPause(true);
		}

	}

	public void SetPause(bool pause = true){
		if (pause){
			// The earlier scale is saved so unpausing restores it instead of forcing 1. The field
			// is static, so every pause menu shares it.
			lastTimeScale = Time.timeScale;
			Time.timeScale = 0;
			pausePanel.SetActive(true);
		} else {
			Time.timeScale = lastTimeScale;
			pausePanel.SetActive(false);
		}
	}

	public void Restart(){
		gameManager.ResetIslands();
		gameManager.ResetPowerUps();
		SetPause(false);
	}

	public void QuitGame(){
		LevelManager.LoadLevel("01a Start menu");
	}

}
