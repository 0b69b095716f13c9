// Stand-in for NGUI 2.x UIFont (NGUI not available here; the project's copy is patched with ClearCharacterInfo): no glyphs are kept.
using UnityEngine;

public class UIFont : MonoBehaviour
{
	// Drops the cached glyph info: there is none (nothing is drawn).
	public void ClearCharacterInfo()
	{
	}

	// Asks the labels using the font to rebuild: nothing to rebuild (nothing is drawn).
	public void MarkAsDirty()
	{
	}
}
