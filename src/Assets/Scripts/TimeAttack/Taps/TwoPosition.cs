/*
 * Snaps the object's local position to one of two inspector-set points, the center point by
 * default.
 */
using UnityEngine;

public class TwoPosition : MonoBehaviour {
    [SerializeField] Vector3 centerPos;
    [SerializeField] Vector3 secondPos;

    public void ResetPos(bool isCenter = true)
    {
        if (isCenter)
        {
            transform.localPosition = centerPos;
        }
        else
        {
            transform.localPosition = secondPos;
        }
    }    
}
