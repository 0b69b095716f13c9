// Stand-in for NGUI 2.x UIAtlas (NGUI not available here): a sprite atlas reference (no sprite data).
using UnityEngine;

public class UIAtlas : MonoBehaviour
{
}
