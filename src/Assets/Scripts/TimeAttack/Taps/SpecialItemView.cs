/*
 * Shows this object only while the player holds at least one of the listed items. On the first
 * frame it is shown, it creates a special worker and parents it here.
 */
using UnityEngine;

public class SpecialItemView : MonoBehaviour {
    [SerializeField] int[] itemIds;
    [SerializeField] int workerId = 1;
    Worker worker;
    /// <summary>
    /// Cached active state, so SetActive only touches the GameObject when the requested state
    /// differs.
    /// </summary>
    bool activeSeft;

    void Awake()
    {
        activeSeft = gameObject.activeSelf;
    }

    public void SetActive(bool isActive)
    {
        if (activeSeft != isActive)
        {
            gameObject.SetActive(isActive);
            activeSeft = gameObject.activeSelf;
        }
    }

    public void Update()
    {
        if (HasItem())
        {
            SetActive(true);
            if (worker == null)
            {
                // If creation returns null, worker stays null and Create is tried again on the
                // next frame.
                Create();
            }
        }
        else
        {
            SetActive(false);
        }
    }
    bool HasItem()
    {
        for (int i = 0; i < itemIds.Length; i++)
        {
            if (DataLogic.HasItem(itemIds[i]))
            {
                return true;
            }
        }
        return false;
    } 

    void Create()
    {
        worker = WorkerController.Instance.CreateSpecialWorker(workerId);
        if (worker != null)
        {
            var scale = worker.transform.localScale;
            // Assigning transform.parent keeps world scale, so the local scale copied just before
            // is restored afterwards.
            worker.transform.parent = transform;
            worker.transform.localScale = scale;
        }        
    }

}
