/*
 * Sizes a background to fit a font label's text. SetText moves the object far away at (10000,
 * 10000), activates it, sets the text and starts a coroutine. The coroutine waits a few frames and
 * scales bg to the label's scaled size plus padding. It then moves the object back to the position
 * captured in Awake, so the resize is not seen at the wrong size.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TextMsgAutoSize : MonoBehaviour
{
    [SerializeField]
    private Transform bg;

    [SerializeField]
    private UISysFontLabel msg;

    private Vector3 ogiPos;
    private Vector2 haftPadding = new Vector2(20, 20);
    private Vector2 minSize = new Vector2(20, 20);

    private Vector3 outPos = new Vector3(10000, 10000, 10000);

    void Awake()
    {
        ogiPos = transform.localPosition;
    }

    public void SetText(string text)
    {
        // Only x and y move away; z is kept, so restoring ogiPos later is the only other position
        // change.
        transform.localPosition = new Vector3(outPos.x, outPos.y, transform.localPosition.z);
        if (!gameObject.activeSelf) {
            gameObject.SetActive(true);
        }
        msg.Text = text;
        StartCoroutine(ResizeBG());        
    }

    IEnumerator ResizeBG()
    {
        // The frame waits, with the label forced active, give the label time to update its
        // measured size before ResizeNow reads relativeSize.
        yield return null;
        if (!msg.gameObject.activeSelf)
        {
            msg.gameObject.SetActive(true);
        }
        yield return null;
        yield return null;
        ResizeNow();
        transform.localPosition = ogiPos;
    }

    void ResizeNow()
    {
        Vector2 relativeSize = msg.relativeSize;
        relativeSize = new Vector2(relativeSize.x * msg.transform.localScale.x, relativeSize.y * msg.transform.localScale.y); 
        // Padding is the larger of twice haftPadding (40) and minSize (20), so 40 is added per
        // axis; a 100x30 label at scale 1 gives a 140x70 background.
        relativeSize.x += Mathf.Max(haftPadding.x * 2, minSize.x);
        relativeSize.y += Mathf.Max(haftPadding.y * 2, minSize.y);

        bg.localScale = new Vector3(relativeSize.x, relativeSize.y, bg.transform.localScale.z);
    }
}
