/*
 * Rebuilds the keyword list popup from KeywordListData, replacing the rows from any earlier call,
 * and closes through the scene manager.
 */
using UnityEngine;

public class KeywordListSSController : SSController
{
    public GameObject itemPrefab;
    public Transform itemContainer;

    public override void Set(object data)
    {
        // This array includes the container itself and deeper descendants, so the parent check
        // limits destruction to direct children, the rows from an earlier call.
        Transform[] currentItems = itemContainer.GetComponentsInChildren<Transform>(true);
        for (int i = 0; i < currentItems.Length; i++)
        {
            if (currentItems[i] != null && currentItems[i].parent == itemContainer)
            {
                Destroy(currentItems[i].gameObject);
            }
        }
        
        var kwList = KeywordListData.Instance.keywordList;
        
        int newIndex = 0;
        foreach (var kw in kwList)
        {
            var item = Instantiate(itemPrefab) as GameObject;
            // Stacks rows 98 units apart going down: the third row (index 2) sits at y = -196.
            TransUtil.ResetTransformXYZ(item.transform, itemContainer, 0, newIndex * -98, 0);
            var label = item.GetComponentInChildren<UISysFontLabel>();
            label.enabled = true;
            if (kw.isUsed)
            {
                label.Text = (newIndex + 1).ToString() + ". " + kw.keyword;
            }
            else
            {
                // Unused keywords stay hidden behind 15 asterisks, and only the row number shows.
                label.Text = (newIndex + 1).ToString() + ". " + new string('*', 15);
            }
            newIndex++;
        }
    }

    public void OnCloseClick()
    {
        if (SSSceneManager.Instance != null)
        {
            SSSceneManager.Instance.HidePopup(false);
        }
    }
}
