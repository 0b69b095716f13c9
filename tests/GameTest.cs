using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading;
using UnityEngine;

// Each test starts like a fresh start of the app: no objects, cleared PlayerPrefs, the saved progress
// read anew (what DataLogic's static constructor does once per process), the language loaded, no popup
// or mini-game marked as running.
public abstract class GameTest
{
	/// <summary>
	/// Shared by every test in the process: started on the first UseServer and never stopped, so
	/// later tests reuse its port and state.
	/// </summary>
	static GameServer server;

	protected GameTest()
	{
		FrameRunner.Reset();
		// One folder per process, so test runs in other processes never read or overwrite this
		// one's files.
		FrameRunner.DataPath = Path.Combine(Path.GetTempPath(), "ginsaji2-tests-" + Environment.ProcessId);
		// Cleared before Reload, so the new UserData finds nothing left by an earlier test.
		PlayerPrefs.DeleteAll();
		Reload();
		Localization.instance.currentLanguage = "Chinese";
		PopupController.isWorkingNow = false;
		PopupTopController.isWorking = false;
		YakyuuController.isWorking = false;
	}

	// The game as it starts after the app was closed: progress read back from PlayerPrefs.
	protected static void Reload()
	{
		// Sets the private static field by name; if it is renamed, GetField returns null and every
		// test fails here with a NullReferenceException.
		typeof(DataLogic).GetField("userData", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, new UserData());
	}

	// The server stand-in, started once on a free loopback port, with the game pointed at it.
	protected static void UseServer()
	{
		if (server == null) {
			// Port 0 lets the system pick a free port; the host is set from the port it got.
			server = GameServer.Start(0);
			APIManager._SetHost("127.0.0.1:" + server.Port + "/", "http://", server.Port, null);
		}
	}

	// Runs frames in real time until the condition holds (server answers arrive on other threads).
	protected static void RunUntil(Func<bool> done, float maxSeconds = 10f)
	{
		// Wall-clock limit, not frames, because the answers come from other threads.
		DateTime end = DateTime.Now.AddSeconds(maxSeconds);
		while (!done()) {
			if (DateTime.Now > end) {
				throw new TimeoutException("condition not reached");
			}
			FrameRunner.Step();
			// Gives those threads time between frames.
			Thread.Sleep(5);
		}
	}

	// The Back key, pressed and let go.
	protected static void PressBack()
	{
		// One frame with the key down, one with it up, so code that looks for either change sees
		// it.
		Input.SetKey(KeyCode.Escape, true);
		FrameRunner.Step();
		Input.SetKey(KeyCode.Escape, false);
		FrameRunner.Step();
	}

	protected static T Add<T>(string name = null) where T : Component
	{
		return new GameObject(name ?? typeof(T).Name).AddComponent<T>();
	}

	// An inspector field, as the scene would hold it.
	protected static void Set(object target, string field, object value)
	{
		FirstScene.Set(target, field, value);
	}

	protected static object Get(object target, string field)
	{
		return FirstScene.Field(target, field).GetValue(target);
	}

	protected static GameObject Child(Component parent, string name)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent.transform;
		return go;
	}

	protected static GameObject Child(GameObject parent, string name)
	{
		return Child(parent.transform, name);
	}

	protected static T Child<T>(GameObject parent, string name) where T : Component
	{
		return Child(parent, name).AddComponent<T>();
	}

	protected static GameObject Inactive(string name, Transform parent = null)
	{
		GameObject go = parent == null ? new GameObject(name) : Child(parent, name);
		go.SetActive(false);
		return go;
	}

	protected static void Call(object target, string method, params object[] args)
	{
		// Looked up by name only: an overloaded name throws AmbiguousMatchException, and a missing
		// one a NullReferenceException.
		target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(target, args);
	}

	// The popups waiting for the scene being loaded (a load never finishes here), with the data they were given.
	protected static List<SSPopupData> Popups()
	{
		return (List<SSPopupData>)Get(SSSceneManager.Instance, "popupsWaiting");
	}

	// A popup scene as SSSceneManager keeps it once loaded, its controller a Popup.
	protected static Popup Panel(string sceneName)
	{
		return Register<Popup>(sceneName);
	}

	// A popup that only shows its data; Ok is its OK button: it hides, then answers OK.
	protected class Popup : SSController
	{
		public object data;
		bool ok;

		public override void Set(object data)
		{
			this.data = data;
		}

		public void Ok()
		{
			ok = true;
			SSSceneManager.Instance.HidePopup(true);
		}

		void OnFinishHidePanel()
		{
			// Answers only after the hide finishes; PopupPersonData is tested first, so an object
			// of both types gets its handler once.
			if (ok && data is PopupPersonData) {
				((PopupPersonData)data).OnOkClick();
			} else if (ok && data is PopupData) {
				((PopupData)data).OnOkClick();
			}
			// Reset so a later hide without Ok does not answer.
			ok = false;
		}
	}

	// A scene as the scene manager (SSSceneManager, or the top one) keeps it once loaded: root, SSPanel and controller;
	// a popup's by default, a level-0 scene's in "_sceneLevel0Dict".
	protected static T Register<T>(string sceneName, MonoBehaviour manager = null, string scenes = "_sceneDict") where T : Component
	{
		GameObject root = new GameObject(sceneName);
		// Left inactive for the manager to show.
		GameObject panel = Inactive("Panel", root.transform);
		SSPanel ssPanel = panel.AddComponent<SSPanel>();
		T controller = panel.AddComponent<T>();
		((Dictionary<string, SSPanel>)Get(manager ?? SSSceneManager.Instance, scenes))[sceneName] = ssPanel;
		return controller;
	}
}
