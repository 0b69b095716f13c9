// Stand-in for NGUI 2.x UITexture (NGUI not available here): a widget showing mainTexture.
using UnityEngine;

public class UITexture : UIWidget
{
}
