// Stand-in for UnityEngine.Application and its enums RuntimePlatform, SystemLanguage, NetworkReachability (engine not available here).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public enum RuntimePlatform { WindowsEditor = 7, Android = 11 }

	public enum SystemLanguage
	{
		Chinese, Japanese
	}

	public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork }

	public static class Application
	{
		// Every URL passed to OpenURL, in order (cleared by FrameRunner.Reset).
		public static readonly List<string> OpenedURLs = new List<string>();
		// Every scene asked for by LoadLevelAdditiveAsync, and the Quit calls (cleared by FrameRunner.Reset).
		public static readonly List<string> RequestedLevels = new List<string>();
		public static int QuitCount;

		public static string persistentDataPath
		{
			get { Directory.CreateDirectory(FrameRunner.DataPath); return FrameRunner.DataPath; }
		}
		public static string streamingAssetsPath { get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); } }
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static bool isPlaying { get { return true; } }
		public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
		public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.Japanese;
		public static int targetFrameRate { get; set; } = -1;

		public static void OpenURL(string url)
		{
			OpenedURLs.Add(url);
			Debug.Log("Application.OpenURL: " + url);
		}

		public static void Quit() { QuitCount++; Debug.Log("Application.Quit"); }

		// No rendering here: writes a blank 1x1 PNG where the screenshot would go.
		public static void CaptureScreenshot(string filename)
		{
			string path = Path.IsPathRooted(filename) ? filename : Path.Combine(persistentDataPath, filename);
			File.WriteAllBytes(path, new Texture2D(1, 1).EncodeToPNG());
		}

		// Scenes are not in this build.
		public static AsyncOperation LoadLevelAdditiveAsync(string levelName)
		{
			// No scene is in this build: the load never finishes, so what waits for it stops there.
			RequestedLevels.Add(levelName);
			Debug.LogError("Scene '" + levelName + "' couldn't be loaded because it has not been added to the build settings");
			AsyncOperation op = new AsyncOperation();
			op.m_DoneFrame = int.MaxValue;
			return op;
		}
	}
}
