/*
 * Forwards PlaneReturnDone to the PlaneController on this object's parent.
 */
using UnityEngine;

public class PlaneRotationPassthrough : MonoBehaviour
{
    public void PlaneReturnDone()
    {
        transform.parent.GetComponent<PlaneController>().PlaneReturnDone();
    }

}
