using UnityEngine;

public class IslandVisual : MonoBehaviour {

	public Sprite[] islands;

	// Use this for initialization
	void Start () {
		int picked = Random.Range(0,islands.Length);
		SpriteRenderer sr = GetComponent<SpriteRenderer>();
		sr.sprite = islands[picked];
		transform.Rotate(new Vector3(0,0,1),Random.Range(0f,360f));
	}

	// Update is called once per frame
	void Update () {
		
	}
}
