/*
 * Colours a ring sprite and removes the ring when its fade animation sends its final event.
 */
using UnityEngine;

public class EventRing : MonoBehaviour {

    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    /// <summary>
    /// Tints the SpriteRenderer on this same object.
    /// </summary>
    public void SetRingColor(Color myColor)
    {
        GetComponent<SpriteRenderer>().color = myColor;
    }

    /// <summary>
    /// FINAL EVENT
    ///
    /// This is an animation event sent from the animation itself.
    /// This method destroys this object once the fade has finished.
    /// </summary>
    public void FinishFade()
    {
        Destroy(gameObject);
    }
}
