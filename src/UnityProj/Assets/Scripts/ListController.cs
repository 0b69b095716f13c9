/*
 * Empty MonoBehaviour; it adds only a component type.
 */
using UnityEngine;

public class ListController : MonoBehaviour {
}
