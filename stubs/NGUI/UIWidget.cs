// Stand-in for NGUI 2.x UIWidget (NGUI not available here): keeps colour, alpha, depth, pivot, texture and its panel; nothing is drawn.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public enum Pivot { Center, Bottom }

	Color mColor = Color.white;
	int mDepth;
	Pivot mPivot = Pivot.Center;
	Texture mTexture;
	UIPanel mPanel;

	public Color color { get { return mColor; } set { mColor = value; } }

	public float alpha
	{
		get { return mColor.a; }
		set { Color c = mColor; c.a = value; mColor = c; }
	}

	public int depth { get { return mDepth; } set { mDepth = value; } }

	public Pivot pivot { get { return mPivot; } set { mPivot = value; } }

	public virtual Texture mainTexture { get { return mTexture; } set { mTexture = value; } }

	// The panel that holds the widget: the nearest UIPanel up the tree; one is made on the root when there is none.
	public UIPanel panel
	{
		get
		{
			if (mPanel == null)
			{
				Transform t = transform;
				while (true)
				{
					UIPanel p = t.GetComponent<UIPanel>();
					if (p != null) { mPanel = p; break; }
					if (t.parent == null) { mPanel = t.gameObject.AddComponent<UIPanel>(); break; }
					t = t.parent;
				}
				mPanel.AddWidget(this);
			}
			return mPanel;
		}
		set { mPanel = value; }
	}

	// Size relative to the transform's scale (the scale is the widget's size in NGUI 2.x).
	public virtual Vector2 relativeSize { get { return new Vector2(1f, 1f); } }

	// Snaps the widget to whole pixels (its local position).
	public virtual void MakePixelPerfect()
	{
		Vector3 p = transform.localPosition;
		transform.localPosition = new Vector3(Mathf.Round(p.x), Mathf.Round(p.y), p.z);
	}
}
