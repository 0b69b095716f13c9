// Stand-in for UnityEngine.Material (engine not available here): keeps what is set on it, nothing is drawn.
namespace UnityEngine
{
	public class Material : Object
	{
		public Vector2 mainTextureOffset { get; set; }
	}
}
