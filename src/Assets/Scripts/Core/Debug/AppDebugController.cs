/*
 * On start, opens the configured scene name as a popup through the scene manager; the 3D type does
 * nothing.
 */
using UnityEngine;

public class AppDebugController : MonoBehaviour {
	public enum SceneType
	{
		POPUP = 0,
		SCENE_3D
	}
	
	public string scene;
	public SceneType sceneType;

	void Start () {
		switch (sceneType) {
			case SceneType.POPUP:
			SSSceneManager.Instance.ShowPopup(scene , gameObject , null);
			break;
		case SceneType.SCENE_3D:
			break;
		}
	}

	void Update () {
	}
}
