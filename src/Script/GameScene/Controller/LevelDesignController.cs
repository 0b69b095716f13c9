/*
 * Shows a farm field's level as an instance of levelPrefabs[level - 1] on the FarmLevelup layer
 * under this transform. SetLevel swaps it with a one-second cross-fade: the old instance, and any
 * parts its ChangeRoot moved elsewhere, fade out and are destroyed after 1.1 s. The new instance
 * fades in from invisible, and if it has a ChangeRoot its parts move under backgroundRoot. Above
 * level 1, a level-up effect is spawned for each child of the new instance and tracked in
 * listEffects for 1.5 s, so ClearEffect can return them early.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LevelDesignController : MonoBehaviour 
{
    private const string FARM_LEVELUP_LAYER = "FarmLevelup";

    [SerializeField]
    private Transform backgroundRoot;

    public int fieldId;
	public GameObject[] levelPrefabs;
	[SerializeField]
	private CacheManager _cache;

    private GameObject currentLevelObj;
    private int currentLevel;

    private List<GameObject> listEffects;

    void Awake()
    {
        // Levels are 1-based: level n uses levelPrefabs[n - 1], so the level must lie between 1
        // and the array length.
        currentLevel = DataLogic.GetCurrentLevelField(fieldId).level;
        currentLevelObj = Instantiate(levelPrefabs[currentLevel - 1]) as GameObject;
        CameraUtil.SetLayer(currentLevelObj.transform, FARM_LEVELUP_LAYER);
        TransUtil.ResetTransform(currentLevelObj.transform, transform);

        listEffects = new List<GameObject>();

        HackLayer(currentLevel, currentLevelObj);

        // The cache is needed only by the level-up effects, so the fallback can be assigned after
        // the first level is built.
        if (_cache == null)
            _cache = Global.gameCacheCtrl;
    }

    public void SetLevel(int level)
	{
        var oldLevelObj = currentLevelObj;
	    var newLevelObj = Instantiate(levelPrefabs[level - 1]) as GameObject;
        CameraUtil.SetLayer(newLevelObj.transform, FARM_LEVELUP_LAYER);
        TransUtil.ResetTransform(newLevelObj.transform, transform);
        // Starts invisible so the fade-in begins from zero.
        NGUITools2.Invisible(newLevelObj);

        currentLevel = level;

        // The old object is destroyed at 1.1 s, just after its 1 s fade-out ends.
        DestroyOldObj(oldLevelObj);

        NGUITools2.FadeIn(newLevelObj, 1f);
        currentLevelObj = newLevelObj;

        PlayLevelUpEffect(newLevelObj, level);

        HackLayer(level, newLevelObj);
	}

    private void HackLayer(int level, GameObject newLevelObj)
    {
        var changeRoot = newLevelObj.GetComponent<ChangeRoot>();
        if (changeRoot != null)
        {
            changeRoot.Change(backgroundRoot);
        }
    }

    private void DestroyOldObj(GameObject oldLevelObj)
    {
        if (oldLevelObj == null) return;

        var changeRoot = oldLevelObj.GetComponent<ChangeRoot>();
        if (changeRoot != null)
        {
            changeRoot.FadeOut(1f);
            changeRoot.DestroyObjs(1.1f);
        }

        NGUITools2.FadeOut(oldLevelObj, 1f);
        Destroy(oldLevelObj, 1.1f);
    }

    public void PlayLevelUpEffect(GameObject newLevelObj, int level)
    {
        // The first level, or a missing object, gets no level-up effect.
        if (level <= 1 || newLevelObj == null) return;
	    // Shifts each effect 300 units toward negative z from its child's local position.
	    var offset = new Vector3(0f, 0f, -300f);

        if (Global.IsDebug) Debug.Log("newLevelObj.transform.childCount: " + newLevelObj.transform.childCount);
        
        for (var i = 0; i < newLevelObj.transform.childCount; i++)
        {
            var child = newLevelObj.transform.GetChild(i);
            var scale = child.transform.localScale;

	        // Children with a local y scale above 150 get the large effect, and all others get the
	        // small one.
	        var effName = scale.y > 150f ? "FiledLevelupLarge" : "FiledLevelupSmall";
            var obj = _cache.GetInstanceObject(effName);
            obj.transform.parent = newLevelObj.transform.parent;
            obj.transform.localScale = Vector3.one;
            obj.transform.localPosition = child.localPosition + offset;

            listEffects.Add(obj);
            StartCoroutine(RemoveFromList(obj));

            _cache.Destroy(obj, 1.5f);
        }
    }

    /// <summary>
    /// Waits the same 1.5 s as the cache return, so the entry leaves the list when its object does.
    /// </summary>
    private IEnumerator RemoveFromList(GameObject obj)
    {
        yield return new WaitForSeconds(1.5f);

        if (listEffects.Contains(obj))
        {
            listEffects.Remove(obj);
        }
    }

    public void ClearEffect()
    {
        for (int i = 0; i < listEffects.Count; i++)
        {
            _cache.Destroy(listEffects[i]);
        }

        // Returns every tracked effect to the cache, then empties the list.
        listEffects.Clear();
    }
}
