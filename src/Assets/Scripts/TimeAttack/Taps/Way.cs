/*
 * Holds two scene endpoint transforms, plus two static positions shared by all instances.
 */
using UnityEngine;

public class Way : MonoBehaviour
{
    public Transform limit1;
    public Transform limit2;
    public static Vector3 BonusPos;
    public static Vector3 NewsPos;
}
