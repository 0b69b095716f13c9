/*
 * Each LateUpdate, and in the editor too, copies the public alpha value onto the sibling UIWidget.
 */
using UnityEngine;

[RequireComponent (typeof(UIWidget))]
[ExecuteInEditMode]
public class ColorAnimation : MonoBehaviour
{
	public float alpha;
    private UIWidget widget;

    void Awake()
    { 
        widget = GetComponent<UIWidget>();
    }
    
    void LateUpdate ()
    {
        if (widget == null) widget = GetComponent<UIWidget>();
		widget.alpha = alpha;
	}
}
