/*
 * Scene loading and quitting as static calls, plus instance forwarders for places that need a
 * component. Quitting does nothing inside the editor.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LevelManager : MonoBehaviour {



	public static void LoadLevel(string name){
		SceneManager.LoadScene(name);
	}

	public static void LoadNextLevel(){
		SceneManager.LoadScene((SceneManager.GetActiveScene().buildIndex + 1));
	}

	public static void QuitRequest(){
		if (!Application.isEditor){
			Application.Quit();
		}
	}
	public void LocalLoadLevel(string name){
		LevelManager.LoadLevel(name);
	}

	public void LocalLoadNextLevel(){
		LevelManager.LoadNextLevel();
	}

	public void LocalQuitRequest(){
		LevelManager.QuitRequest();
	}
}
