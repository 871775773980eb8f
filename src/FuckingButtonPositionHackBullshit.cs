/*
 * Moves this object to a local position set in the inspector, once, in Start.
 */
using UnityEngine;

public class FuckingButtonPositionHackBullshit : MonoBehaviour
{
    public Vector3 whereTheFuckToPutIt;

    private void Start()
    {
        this.transform.localPosition = this.whereTheFuckToPutIt;
    }
}
