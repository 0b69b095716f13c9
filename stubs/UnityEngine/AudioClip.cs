// Stand-in for UnityEngine.AudioClip (engine not available here): no sound data; the length is 0 unless a test sets it.
namespace UnityEngine
{
	public class AudioClip : Object
	{
		public AudioClip() { }

		/// <summary>
		/// Read-only in Unity.
		/// </summary>
		public float length { get; set; }
	}
}
