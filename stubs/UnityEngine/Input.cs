// Stand-in for UnityEngine.Input and KeyCode (engine not available here): no device; a test or the host sets the state.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode
	{
		Escape = 27,
	}

	public static class Input
	{
		static readonly HashSet<KeyCode> s_Keys = new HashSet<KeyCode>(), s_KeysDown = new HashSet<KeyCode>(), s_KeysUp = new HashSet<KeyCode>();
		static readonly HashSet<int> s_Buttons = new HashSet<int>(), s_ButtonsDown = new HashSet<int>(), s_ButtonsUp = new HashSet<int>();

		/// <summary>
		/// Settable here; read-only in Unity, which reads the device.
		/// </summary>
		public static Vector3 mousePosition { get; set; }

		public static bool GetKeyUp(KeyCode key) { return s_KeysUp.Contains(key); }
		public static bool GetMouseButton(int button) { return s_Buttons.Contains(button); }
		public static bool GetMouseButtonUp(int button) { return s_ButtonsUp.Contains(button); }

		// Stand-in controls: press or release a key / mouse button; Down/Up last until NextFrame().
		public static void SetKey(KeyCode key, bool pressed)
		{
			if (pressed) { if (s_Keys.Add(key)) s_KeysDown.Add(key); }
			else if (s_Keys.Remove(key)) s_KeysUp.Add(key);
		}

		public static void SetMouseButton(int button, bool pressed)
		{
			if (pressed) { if (s_Buttons.Add(button)) s_ButtonsDown.Add(button); }
			else if (s_Buttons.Remove(button)) s_ButtonsUp.Add(button);
		}

		// Called by the frame loop at the end of each frame: clears this frame's Down/Up events.
		public static void NextFrame()
		{
			s_KeysDown.Clear(); s_KeysUp.Clear(); s_ButtonsDown.Clear(); s_ButtonsUp.Clear();
		}

		// Releases everything and puts the mouse back at (0,0,0).
		public static void Reset()
		{
			NextFrame(); s_Keys.Clear(); s_Buttons.Clear(); mousePosition = Vector3.zero;
		}
	}
}
