/*
 * Makes all active NGUI labels rebuild their text. It hides them, waits for two end-of-frame
 * points, clears the font's character info and shows them again. Refresh goes through the instance
 * stored in Awake and returns the coroutine so callers can wait on it.
 */
using UnityEngine;
using System.Collections;

public class DynamicFontBugFix : MonoBehaviour
{
    static DynamicFontBugFix _instance;

    public UIFont usingFont;

    void Awake()
    {
        _instance = this;
    }
        
    void RefreshImmediately()
    {
        usingFont.ClearCharacterInfo();
        usingFont.MarkAsDirty();
    }

    public static Coroutine Refresh()
    {
        return _instance.R();
    }

    public Coroutine R()
    {
        return StartCoroutine(_RefreshImmediately());
    }

    IEnumerator _RefreshImmediately()
    {
        var labels = NGUITools.FindActive<UILabel>();

        foreach (var l in labels)
        {
            // Labels on objects named NoRefresh1 or NoRefresh2 stay visible throughout.
            if (l.gameObject != null &&
                l.gameObject.name != "NoRefresh1" &&
                l.gameObject.name != "NoRefresh2")
            {
                l.gameObject.SetActive(false);
            }
        }

        yield return new WaitForEndOfFrame();

        yield return new WaitForEndOfFrame();

        usingFont.ClearCharacterInfo();                 

        foreach (var l in labels)
        {
            // The list was taken before the waits, so labels destroyed in the meantime are
            // skipped.
            if (l != null &&
                l.gameObject != null &&
                l.gameObject.name != "NoRefresh1" &&
                l.gameObject.name != "NoRefresh2")
            {
                l.gameObject.SetActive(true);
            }
        }
    }
}
