/*
 * Empty component that only runs in edit mode; it has no behaviour.
 */
using UnityEngine;

[ExecuteInEditMode]
public class AutoDepth : MonoBehaviour {
}
