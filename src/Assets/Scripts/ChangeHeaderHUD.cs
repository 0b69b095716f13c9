/*
 * A debug button cycles the header through three textures loaded from Resources and reapplies a
 * fixed scale each time.
 */
using UnityEngine;

public class ChangeHeaderHUD : MonoBehaviour
{
	[SerializeField]
	private UITexture header;
	Vector3 scale = new Vector3(580f,188f,1f);
	string[] res = new string[] {"ProcessorHeader/header_1", "ProcessorHeader/header_6", "ProcessorHeader/header_1_512" };
	int cur;
	private void OnGUI()
	{
		if( GUI.Button( new Rect( 0f,100f,100f,50f ), "Next" )) {
			// cur starts at 0, so the first press shows index 1, and index 0 returns only after
			// wrapping from 2.
			cur++;
			if ( cur >= res.Length )  cur = 0;
			header.mainTexture = Resources.Load( (res[cur]) , typeof(Texture2D) ) as Texture2D;
			header.transform.localScale = scale;
		}
	}
}
