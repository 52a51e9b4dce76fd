/*
 * Copies the sorting layer name and order set in the inspector onto this object's MeshRenderer
 * once, in Awake.
 */
using UnityEngine;

public class SortingLayerExposer : MonoBehaviour
{

    public int SortingOrder;
    public string SortingLayerName = "Default";

    private void Awake()
    {
        gameObject.GetComponent<MeshRenderer>().sortingLayerName = SortingLayerName;
        gameObject.GetComponent<MeshRenderer>().sortingOrder = SortingOrder;
    }
}
