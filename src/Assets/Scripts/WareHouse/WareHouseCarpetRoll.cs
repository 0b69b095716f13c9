/*
 * Scrolls the material's texture sideways by real time since startup, so the scroll ignores the
 * time scale.
 */
using UnityEngine;

public class WareHouseCarpetRoll : MonoBehaviour
{
	Material material;
	float speed = 10.5f;

	void Awake()
	{
		material = gameObject.renderer.material;
	}
	
	void Update()
	{
		material.mainTextureOffset = new Vector2(Time.realtimeSinceStartup * speed, 0);
	}
}
