/* 
	ウェイトアクションの基本状態
	- ガイドマスクの表示
	- 矢印の表示
*/
using UnityEngine;
using System.Collections;

/// <summary>
/// Base for tutorial steps that wait for a player action. Init takes the shared shield and arrow
/// from TutorialSSController and runs StartState, which masks the screen around GetRect and shows
/// or hides the arrow. SetFinishState undoes this through FinishState. Subclasses only override the
/// virtual getters and the two hooks.
/// </summary>
public class TutWaitActionState : TutorialState {
	
	protected SmartShield mSmartShield;
	protected GuideArrow mGuideArrow;
	
	public TutWaitActionState() : base()
	{
	}
	
	public override void Init()
	{
        TutorialSSController tsc = TutorialSSController.Instance; 
        // When no controller exists, Init returns early: the fields stay null, the names stay
        // empty and StartState never runs.
        if (tsc == null)
        {
            Debug.LogWarning("TutorialSSController null");
            return;
        }
        
        mSmartShield = tsc.smartShield;
        mGuideArrow = tsc.arrow;
        mStateName = GetState();
        mNextStateName = GetNextState();
		StartCoroutine(StartState()); // チュートリアルステートの開始
	}
	
	protected virtual UIAnchor.Side GetAnchor() { return UIAnchor.Side.Center; }
	protected virtual Rect GetRect() { return new Rect(0f, 0f, 100f, 50f); }
	protected virtual ArrowDirection GetArrowDirection() { return ArrowDirection.DOWN; }
	protected virtual bool IsShowArrow() { return true; }
	
	// default, you can overwrite this.
	protected virtual IEnumerator OnStartState() { yield return null; }
	protected virtual IEnumerator OnFinishState() { yield return null; }
	
	/// <summary>
	/// Subclasses whose IsShowArrow returns false call this later, usually after a wait in
	/// OnStartState.
	/// </summary>
	protected void ShowArrowManual()
	{
		mGuideArrow.gameObject.SetActive(true);
		mGuideArrow.SetArrow(GetArrowDirection(), GetRect());
	}
	
	protected void HideArrowManual()
	{
		mGuideArrow.gameObject.SetActive(false);
	}
	
	public override void SetFinishState()
	{
		StartCoroutine(FinishState());
	}
	
	// Start State
	IEnumerator StartState()
	{
		SSSceneTopManager.Instance.ShieldOffLevel0();
		mSmartShield.gameObject.SetActive( true );
		mSmartShield.SetShield(GetAnchor(), GetRect());
		
		if (IsShowArrow()) ShowArrowManual();
		else HideArrowManual();
		
		// The hook runs after the shield and arrow are set, so it can change the arrow state
		// again.
		yield return StartCoroutine( OnStartState() );
	}
	
	// Finish State.
	IEnumerator FinishState()
	{
		// Shield and arrow are hidden before the subclass hook runs.
		SSSceneTopManager.Instance.ShieldOnLevel0();
		mSmartShield.gameObject.SetActive( false );
		HideArrowManual();
		yield return StartCoroutine (OnFinishState());
	}
}
