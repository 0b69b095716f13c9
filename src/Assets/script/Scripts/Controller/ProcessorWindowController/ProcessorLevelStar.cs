/*
 * Controls one level star made of a yellow sprite and a white sprite. Both are shown or hidden
 * through the alpha of their ColorAnimationHelper.
 */
using UnityEngine;

public class ProcessorLevelStar : MonoBehaviour {
	
	[SerializeField]
	private UISprite starYellow;
	
	[SerializeField]
	private UISprite starWhite;
	
	[SerializeField]
	private Animation starAnim;
	
	public void SetYellow()
	{
		// The animation is stopped first so it cannot overwrite the fixed alphas set below.
		starAnim.Stop();
		
		starWhite.GetComponent<ColorAnimationHelper>().color = new Color(1f, 1f, 1f, 0f);
		starYellow.GetComponent<ColorAnimationHelper>().color = new Color(1f, 1f, 1f, 1f);
	}
	
	public void PlayAnim()
	{
		// Both sprites start fully transparent before the LevelStarAnimation clip plays.
		starWhite.GetComponent<ColorAnimationHelper>().color = new Color(1f, 1f, 1f, 0f);
		starYellow.GetComponent<ColorAnimationHelper>().color = new Color(1f, 1f, 1f, 0f);
		starAnim.Play("LevelStarAnimation");
	}
}
