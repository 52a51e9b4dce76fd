/*
 * Waits splashTime seconds, then loads the next scene in build order asynchronously while filling
 * a slider with load progress.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class NewGameStart : MonoBehaviour {

	public float splashTime;
	private bool isLoading;

	private float timeElapsed;
	// Use this for initialization
	void Start () {
		timeElapsed = 0f;
	}
	
	// Update is called once per frame
	void Update () {
		if (!isLoading){
			timeElapsed += Time.deltaTime;
			if (timeElapsed > splashTime){
				// Setting the flag first stops Update from starting the load again on later
				// frames.
				isLoading = true;
				LoadProgressLevel();
			}
		}
	}

	public void LoadProgressLevel(){
		StartCoroutine(AsyncLoadProgressLevel());
	}
	
	IEnumerator AsyncLoadProgressLevel(){
		AsyncOperation asyncLoad = SceneManager.LoadSceneAsync((SceneManager.GetActiveScene().buildIndex + 1));

		Slider progressSlider = FindObjectOfType<Slider>();
		while (!asyncLoad.isDone){
			progressSlider.value = asyncLoad.progress;
			yield return null;
		}
		
	}
}
