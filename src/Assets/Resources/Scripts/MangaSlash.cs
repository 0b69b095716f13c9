using UnityEngine;

/// <summary>
/// Every method body is empty, so this component adds no behaviour.
/// </summary>
public class MangaSlash : MonoBehaviour
{
	// Use this for initialization
	void Start ()
    {
	}
	
	// Update is called once per frame
	void Update ()
    {
	}

    void OnEnable()
    {
    }

    public void InitAnimation(float length)
    {
     
    }
}
