/*
 * Tab controller that instantiates a fresh copy of the tab prefab at tabIndex on each call and
 * returns the first Animation found in it.
 */
using UnityEngine;

public class TabAnimateController : TabController
{
    [SerializeField]
    private GameObject[] tabPrefab;
    
    protected override void Awake()
    {
        base.Awake();
    }

    public Animation GetAnimation(int tabIndex)
    {
        GameObject obj = Instantiate(tabPrefab[tabIndex]) as GameObject;
        return obj.GetComponentInChildren<Animation>();
    }
}
