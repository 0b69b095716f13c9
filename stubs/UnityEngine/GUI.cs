// Stand-in for UnityEngine.GUI (engine not available here): immediate-mode GUI is not drawn, so no button is ever clicked.
namespace UnityEngine
{
	public static class GUI
	{
		public static bool Button(Rect position, string text) { return false; }
	}
}
