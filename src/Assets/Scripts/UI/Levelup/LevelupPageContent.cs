/*
 * Shows one level-up page. It hides the pages already under the container, activates the requested
 * page from LevelupPageRoot, sets its max state from ownership of item 8, 9 or 10, and passes it
 * with the container to TransUtil.ResetTransform.
 */
using UnityEngine;

public class LevelupPageContent : PageContent
{
    [SerializeField]
    private Transform container;

    public override void Set(int page)
    {
        base.Set(page);

        foreach(Transform item in LevelupPageRoot.Instance.pages)
        {
            if (item.parent == container)
            {
                item.gameObject.SetActive(false);
            }
        }
        // page counts from 1, so page 1 uses pages[0].
        Transform pageItem = LevelupPageRoot.Instance.pages[page-1];
        pageItem.gameObject.SetActive(true);

        if (page == 1)
        {
            SetMax(pageItem, DataLogic.HasItem(8));
        }
        if (page == 2)
        {
            SetMax(pageItem, DataLogic.HasItem(9));
        }
        if (page == 3)
        {
            SetMax(pageItem, DataLogic.HasItem(10));
        }

        TransUtil.ResetTransform(pageItem, container);
    }

    /// <summary>
    /// Shows Max in place of Buttons when the page's item is owned.
    /// </summary>
    void SetMax(Transform t, bool isMax)
    {
        Transform button = t.FindChild("Buttons");
        Transform max = t.FindChild("Max");
        button.gameObject.SetActive(!isMax);
        max.gameObject.SetActive(isMax);
    }
}
