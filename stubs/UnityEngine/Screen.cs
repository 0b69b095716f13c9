// Stand-in for UnityEngine.Screen (engine not available here): a 640x960 portrait screen; the host or a test may set the size.
namespace UnityEngine
{
	public static class Screen
	{
		public static int width { get; set; } = 640;
		public static int height { get; set; } = 960;
	}
}
