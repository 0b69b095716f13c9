/*
 * Spawns the prefab under root at unit scale and zero local position and plays its Eat animation.
 * Each press of the on-screen next button then cycles through Stay, Eat and Walk using counter i,
 * which wraps back to 0.
 */
using UnityEngine;
using SmoothMoves;

public class TestAni : MonoBehaviour {

	public GameObject prefab;
	public Transform root;
	BoneAnimation bone;

	void Start () {
		GameObject obj =  (GameObject)Instantiate (prefab);
		obj.transform.parent = root;
		obj.transform.localScale = Vector3.one;
		obj.transform.localPosition = Vector3.zero;
		obj.AddComponent<UserTriggerDelegate> ();
		bone = obj.GetComponent<BoneAnimation> ();
		bone.Play ("Eat");

	}

	int i = 0;
	void Update () {
		
	}

	void OnGUI (){
		if (GUI.Button (new Rect (0, 0, 200, 100) , "next")) {
			switch (i) {
				case 0:
				bone.Play ("Stay");
					i++;
					break;
				case 1:
				bone.Play ("Eat");
					i++;
					break;
				case 2:
				bone.Play ("Walk");
					i = 0;
					break;
			}
		}
	}
}
