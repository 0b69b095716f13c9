using UnityEngine;

public class TextureLoader : MonoBehaviour
{
	public Material material;

	public void Awake()
	{
		MakeNew(this.gameObject, material);
	}
	public static void MakeNew (GameObject go, Material matRes)
	{
		//Add renderer if not and then assign mats
		go.AddComponent<MeshRenderer>();
		go.renderer.material = matRes;
		
		//Filter
		go.AddComponent<MeshFilter>();
		Mesh mesh = go.GetComponent<MeshFilter> ().mesh;
		mesh.Clear ();
		
		//Temp vars to store verts
		Vector2[] basicVerts = new Vector2[4]
		{
			new Vector2((-0.5f), (-0.5f)),
			new Vector2((-0.5f), 0.5f),
			new Vector2((0.5f), 0.5f),
			new Vector2((0.5f), (-0.5f)),			
				
		};

		int[] indexes = new int[6]
        {
			0, 1, 2,
			0, 2, 3
        };
		
		// Copy across the vertices
		Vector3[] newVerts = new Vector3[basicVerts.Length];
		for (int i = 0; i < newVerts.Length; i++)
			newVerts [i] = new Vector3 (basicVerts [i].x, basicVerts [i].y, 0);
		
		//Update verts and other params
		mesh.vertices = newVerts;
		mesh.uv = new Vector2[]
		{
			new Vector2(0, 0),
			new Vector2(0, 1),
			new Vector2(1, 1),
			new Vector2(1, 0),			
		};

		mesh.triangles = indexes;

	}
}
