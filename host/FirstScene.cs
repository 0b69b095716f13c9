/*
 * Create makes a tagged main camera, a UI root with its own camera, then one GameObject per
 * manager, and returns the AppController, which is added last. SetFields fills the two scene
 * managers' private serialized fields through Set, which finds each field by name with Field
 * walking up the base types.
 */
using System.Reflection;
using UnityEngine;

// The game's first scene, which Unity would load: the app controller and the managers that the scripts
// find through Instance, on plain GameObjects, with the inspector fields the start path dereferences.
public static class FirstScene
{
	public const int LEVELS = 6;

	public static AppController Create()
	{
		GameObject camera = new GameObject("Main Camera");
		// The MainCamera tag is what Camera.main looks up.
		camera.AddComponent<Camera>().tag = "MainCamera";
		GameObject uiRoot = new GameObject("UI Root");
		Camera uiCamera = uiRoot.AddComponent<Camera>();
		uiRoot.AddComponent<UICamera>();
		uiRoot.AddComponent<Localization>();

		// With top false, the plain scene manager gets a Loading child as _loading instead of an
		// empty _tableShields.
		SetFields(Add<SSSceneManager>("SSSceneManager"), uiCamera, false);
		SetFields(Add<SSSceneTopManager>("SSSceneTopManager"), uiCamera, true);
		Add<TutorialManager>("TutorialManager");
		Add<SoundManager>("SoundManager");
		Add<APIManager>("ApiManager");
		Add<SystemManager>("SystemManager");
		Add<LauncherManager>("LauncherManager");
		Add<PrManager>("PrManager");
		Add<ExchangeManager>("ExchangeManager");
		Add<GamePopup>("GamePopup");
		Add<DynamicFontBugFix>("DynamicFontBugFix").usingFont = Add<UIFont>("Font");
		Add<SSOrientationManager>("SSOrientationManager");
		Add<EtceteraAndroidManager>("EtceteraAndroidManager");
		Add<GoogleIABManager>("GoogleIABManager");
		Add<GCMEventListener>("GCMEventListener");
		Add<AdvertiseManager>("AdvertiseManager");
		return Add<AppController>("AppController");
	}

	static T Add<T>(string name) where T : Component
	{
		return new GameObject(name).AddComponent<T>();
	}

	// The scene managers' serialized fields: plain objects, one panel and shield per level.
	static void SetFields(MonoBehaviour manager, Camera uiCamera, bool top)
	{
		Transform root = manager.transform;
		Set(manager, "_caches", Child(root, "Caches").transform);
		Set(manager, "_trashCan", Child(root, "TrashCan").transform);
		Set(manager, "_cameraPanel", uiCamera);
		Set(manager, "_root3d", Child(root, "Root3d").transform);
		// With LEVELS at 6, this makes children Panel0 to Panel5 and Shield0 to Shield5; each
		// shield holds a Mask child with a UISprite and starts inactive.
		Transform[] panels = new Transform[LEVELS];
		GameObject[] shields = new GameObject[LEVELS];
		for (int i = 0; i < LEVELS; i++) {
			panels[i] = Child(root, "Panel" + i).transform;
			shields[i] = Child(root, "Shield" + i);
			Child(shields[i].transform, "Mask").AddComponent<UISprite>();
			shields[i].SetActive(false);
		}
		Set(manager, "_panels", panels);
		Set(manager, "_shield", shields);
		if (top) {
			Set(manager, "_tableShields", new GameObject[0]);
		} else {
			Set(manager, "_loading", Child(root, "Loading"));
		}
	}

	static GameObject Child(Transform parent, string name)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent;
		return go;
	}

	public static void Set(object target, string field, object value)
	{
		Field(target, field).SetValue(target, value);
	}

	public static FieldInfo Field(object target, string name)
	{
		FieldInfo f = null;
		// The search uses DeclaredOnly on each type in turn, from the runtime type up to object,
		// so private fields declared on a base class are found too; the first match wins, and the
		// result is null when no type declares the name.
		for (System.Type t = target.GetType(); f == null && t != null; t = t.BaseType) {
			f = t.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly);
		}
		return f;
	}
}
