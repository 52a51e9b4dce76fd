/*
 * Holds an army count that never goes below zero, since negative input is clamped to 0, and an
 * owner that starts as None.
 */
using UnityEngine;

public class PhantomPlaneController
{
    // STATE VARIABLES
    public int Armies;
    internal OwnerData.Owner owner = OwnerData.Owner.None;

    public void SetArmies(int armies)
    {
        if (armies < 0)
        {
            armies = 0;
        }
        Armies = armies;
    }

    internal void SetOwner(OwnerData.Owner player)
    {
        owner = player;
    }
}
