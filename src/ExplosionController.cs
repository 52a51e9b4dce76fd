/*
 * Destroys the explosion object once its particle system has finished playing.
 */
using UnityEngine;

public class ExplosionController : MonoBehaviour {

    private ParticleSystem ps;


    // Use this for initialization
    void Start () {
        ps = GetComponent<ParticleSystem>();
    }

    // Update is called once per frame
    void Update () {
		
        // The null check covers objects with no ParticleSystem and frames before Start runs.
        if(ps && !ps.IsAlive())
        {
            Destroy(this.gameObject);
        }
    }
}
