/*
 * Panel carrying a 3D root that SSSceneTopManager toggles with it.
 */
using UnityEngine;

public class SSPanelRoot3d : SSPanel {
	public Transform root3d;
}
