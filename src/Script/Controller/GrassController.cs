/*
 * Animates one grass sprite by stepping its sprite name through grass1 to grass7 every 0.1 s,
 * wrapping after 7, until it returns to the random resting frame it started on. It also sets its
 * widget depth on request.
 */
using UnityEngine;

public class GrassController : MonoBehaviour
{
	private UISprite grass;
    private UIWidget grassWidget;
	private int defaultFrame;

	private int animateFrame;

	private int maxFrame = 7;
	private void Awake()
	{
		// The integer range gives a resting frame of 1 or 2.
		defaultFrame = Random.Range(1, 3);
		animateFrame = defaultFrame;
		if (grass == null)
		{
			grass = base.gameObject.GetComponent<UISprite>();
		}
		FrameChange(animateFrame);
	}

	private void Start()
	{
	}

	public void PlayAnimation()
	{
		// Example: with resting frame 2 the frames go 3, 4, 5, 6, 7, 1, 2 and then stop, one full
		// seven-frame cycle.
		animateFrame++;
		if (animateFrame >= maxFrame + 1)
		{
			animateFrame = 1;
		}
		FrameChange(animateFrame);
		if (animateFrame != defaultFrame)
		{
			Invoke("PlayAnimation", 0.1f);
		}
	}

	private void FrameChange(int f)
	{
		grass.spriteName = "grass" + f;
	}
    private void StopAnimation()
    {
    }

    public void DepthChange(int dep)
    {
        // Uses the grass sprite found in Awake, so this must run after Awake.
        if (grassWidget == null)
        {
            grassWidget = grass.gameObject.GetComponent<UIWidget>();
        }
        grassWidget.depth = dep;
    }
}
