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
	static GameServer server;

	protected GameTest()
	{
		FrameRunner.Reset();
		FrameRunner.DataPath = Path.Combine(Path.GetTempPath(), "ginsaji2-tests-" + Environment.ProcessId);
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
		typeof(DataLogic).GetField("userData", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, new UserData());
	}

	// The server stand-in, started once on a free loopback port, with the game pointed at it.
	protected static void UseServer()
	{
		if (server == null) {
			server = GameServer.Start(0);
			APIManager._SetHost("127.0.0.1:" + server.Port + "/", "http://", server.Port, null);
		}
	}

	// Runs frames in real time until the condition holds (server answers arrive on other threads).
	protected static void RunUntil(Func<bool> done, float maxSeconds = 10f)
	{
		DateTime end = DateTime.Now.AddSeconds(maxSeconds);
		while (!done()) {
			if (DateTime.Now > end) {
				throw new TimeoutException("condition not reached");
			}
			FrameRunner.Step();
			Thread.Sleep(5);
		}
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
		target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(target, args);
	}

	// The popups waiting for the scene being loaded (a load never finishes here), with the data they were given.
	protected static List<SSPopupData> Popups()
	{
		return (List<SSPopupData>)Get(SSSceneManager.Instance, "popupsWaiting");
	}
}
