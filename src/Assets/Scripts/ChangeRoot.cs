/*
 * Acts on a fixed, inspector-assigned list of transforms: it moves them all under a root, destroys
 * their game objects at once or after a delay, or fades them out through NGUITools2.
 */
using UnityEngine;

public class ChangeRoot : MonoBehaviour {

    [SerializeField]
    public Transform root;
    [SerializeField]
    private Transform[] objs;

    /// <summary>
    /// A null argument keeps the current root; if root is still null, nothing is moved.
    /// </summary>
    public void Change(Transform newRoot = null)
    {
        if (newRoot != null)
        {
            root = newRoot;
        }
        
        if (root != null)
        {
            foreach (Transform obj in objs)
            {
                obj.parent = root;
            }
        }
    }

    public void DestroyObjs()
    {
        foreach (Transform obj in objs)
        {
            Destroy(obj.gameObject);
        }
    }

    public void DestroyObjs(float delay)
    {
        foreach (Transform obj in objs)
        {
            Destroy(obj.gameObject, delay);
        }
    }

    /// <summary>
    /// Each object is faded separately over the same time.
    /// </summary>
    public void FadeOut(float time)
    {
        foreach (Transform obj in objs)
        {
            NGUITools2.FadeOut(obj.gameObject, time);
        }
    }
}
