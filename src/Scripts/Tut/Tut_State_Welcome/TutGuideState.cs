/*
 * Base tutorial guide step. Init takes UI parts from TutorialSSController and starts StartState,
 * which enables the touch area, loads text ids from GetData, awaits OnStartState and shows the
 * first text. Touches finish the typing, advance the text, or after the last text run FinishState,
 * which awaits OnFinishState and then calls FinishCallback.
 */
using UnityEngine;
using System.Collections;

public class TutGuideState : TutorialState {

	protected StoryCharacter[] mStoryCharacters;
	protected StoryBalloon mStoryBalloon;
	protected TypewriterEffect mWriter;
	protected GameObject mTouchArea;
	protected GameObject mHandAnim;

	protected string[] mTextIdArray;
	/// <summary>
	/// -1 marks that no text is shown yet; IESetNextText increments before reading, so index 0
	/// comes first.
	/// </summary>
	protected int mCurrentId = -1;
	bool mSettingText;
	
	public override void Init()
	{
		TutorialSSController TutSSController = TutorialSSController.Instance;
		if(TutSSController == null)
		{
			Debug.LogWarning("TutorialSSController null");
			return;
		}
		
		mStoryCharacters = TutSSController.storyCharacters;
		mStoryBalloon = TutSSController.storyBalloon;
		mWriter = TutSSController.storyWriter;
		mTouchArea = TutSSController.touchArea;
		mHandAnim = TutSSController.handAnim;


		mStateName = GetState();
		mNextStateName = GetNextState();
		
		StartCoroutine(StartState());

	}
	
	public override void OnTouchAnywhere()
	{
		// Touches are ignored while a text load is pending, before the first text, and once the
		// last one is passed.
		if(mSettingText || mCurrentId<0 || mCurrentId >= mTextIdArray.Length) return;

		if(mWriter.IsRunning())
		{
			mWriter.ShowAllText();
		}
		else
		{
			if(mCurrentId < mTextIdArray.Length -1)
			{
				SetNextText();
			}
			else
			{
				// Pushing the index past the end makes later touches no-ops, so FinishState starts
				// only once.
				mCurrentId++;
				StartCoroutine(FinishState());
			}
		}
	}
	
	protected virtual string[] GetData()
	{
		return new string[]{ "f_1" };
	}
	
	protected virtual IEnumerator OnStartState()
	{
		yield return null;
	}
	
	protected virtual IEnumerator OnFinishState()
	{
		yield return null;
	}
	
	IEnumerator StartState()
	{
		mTouchArea.SetActive(true);
		mTextIdArray = GetData();
		
		if(mTextIdArray == null)
		{
			Debug.LogWarning("Tutorial data null");
		}
		
		yield return StartCoroutine(OnStartState());
		
		SetNextText();
	}
	
	IEnumerator FinishState()
	{
		mTouchArea.SetActive(false);
		
		yield return StartCoroutine(OnFinishState());
		
		FinishCallback();
	}
	
	protected void SetNextText()
	{	
		mSettingText = true;
		StartCoroutine(IESetNextText());
	}
	
	IEnumerator IESetNextText()
	{
		yield return DynamicFontBugFix.Refresh();
		
		mCurrentId++;
		DTutorial tut = DTutorialTable.GetTutorial(mTextIdArray[mCurrentId]);
		mWriter.SetText(tut.text);
		mSettingText = false;
	}
}
