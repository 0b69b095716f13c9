/*
 * Drives one processing slot's progress display. SetInfo loads the food and works out the full
 * duration in seconds. Begin shows the timer and the instant-finish controls. UpdateProgress is
 * then fed the remaining seconds and fills the slider. Once the remaining time reaches zero the
 * slot counts as done, and a tap collects the product. Before that, a tap asks for an instant
 * finish.
 */
using UnityEngine;

public class ProcessorProcessing : MonoBehaviour
{

	[SerializeField]
	private GameObject remainObj;

	[SerializeField]
	private GameObject instanceFinishObj;

	[SerializeField]
	private UISlider progressSlider;

	[SerializeField]
	private SpriteResizer progressBackground;
	[SerializeField]
	private SpriteResizer progressForeground;

	private BoxCollider boxCollider;

	/// <summary>
	/// Full duration in seconds, kept above zero because UpdateProgress divides by it.
	/// </summary>
	private float totalTime = 1f;

	public UILabel progressRemain;

	private bool _isDone;

	private int _foodId;
	private int _slot;

	void Awake()
	{
		boxCollider = GetComponent<BoxCollider>();
	}

	public void SetInfo(int foodId, int slot)
	{
		if (gameObject.activeInHierarchy == false)
		{
			gameObject.SetActive(true);
		}

		_foodId = foodId;
		_slot = slot;
		_isDone = false;

		progressBackground.SetSprite("f"+_foodId);
		progressForeground.SetSprite("f"+_foodId);

		progressBackground.SetColor(Color.gray);
		progressForeground.SetColor(Color.white);

		progressSlider.sliderValue = 0f;

		DFood data = DFoodTable.GetFood(foodId);
		if(data != null)
		{
			// time_process is converted from minutes to seconds. With 5 minutes, a
			// process_time_percent of 80 and the half-time event, totalTime goes from 300 to 240
			// and then to 120 seconds.
			totalTime = data.time_process*60;
			if(totalTime <= 0f)
			{
				totalTime = 0.01f;
			}
		}

		DLevelProcessor levelProcessor = DataLogic.GetLevelProcessorNow(ProcessorWindowController.Instance.GetCurrentProcessorId());
		if(levelProcessor != null)
		{
			totalTime = totalTime * levelProcessor.process_time_percent / 100f;
		}

		float halfTimePercent = 1f;
		if(EventData.Instance.IsInEvent() && EventData.Instance.getEventType() == EventData.EVENT_HALF_TIME)
		{
			halfTimePercent = 0.5f;
		}
		totalTime = totalTime * halfTimePercent;


		remainObj.SetActive(false);
		instanceFinishObj.SetActive(false);
	}

	public void Begin()
	{
		_isDone = false;

		remainObj.SetActive(true);
		boxCollider.enabled = true;
		instanceFinishObj.SetActive(true);
	}

	public void UpdateProgress(float remain)
	{
		if(!_isDone)
		{
			progressRemain.text = StringUtil.ConvertTimeToText(remain);

			// With totalTime 240 and 60 seconds remaining, the slider sits at 0.75. The clamp
			// keeps the bar in range when the remaining time is longer than totalTime.
			float percent = (totalTime - remain)/totalTime;
			if(percent < 0f)
			{
				percent = 0f;
			}
			if(percent > 1f)
			{
				percent = 1f;
			}
			progressSlider.sliderValue = percent;
			
			// The slot counts as done only at exactly zero. After that every check is skipped
			// until SetInfo or Begin resets the flag.
			if(remain == 0f)
			{
				_isDone = true;
				remainObj.SetActive(false);
				instanceFinishObj.SetActive(false);
				//Tutorial
				if (TutorialManager.Instance != null && TutorialManager.Instance.IsRunningTutorial) {
					TutorialState state = TutorialManager.Instance.GetCurrentState();
					if (state != null) {
						if ("TutWaitProcessorInstantTapState".Equals(state.GetState()))
						{
							TutorialManager.Instance.SetFinishCurrentAndNextState();
						}
					}
				}
			}
		}
		
	}

	public void GetProduct()
	{
		if(_isDone)
		{
			TutorialManager.Instance.SetFinishCurrentAndWaitNextState();
			SoundManager.Instance.SE("se11");
			bool isSuccess = ProcessorWindowController.Instance.GetProduct(_foodId, _slot);
			// If collecting fails, the collider stays on so the player can tap again.
			if(isSuccess)
			{
				boxCollider.enabled = false;
			}
		}
	}

	private void OnInstanceFinishClick()
	{
		SSSceneManager.Instance.flagNoRefresh = true;
		TutorialManager.Instance.SetFinishCurrentAndNextState();
		ProcessorWindowController.Instance.InstanceFinish(_foodId, _slot);
	}

	void OnClick() {
		// Taps during a page drag are ignored, so a swipe does not trigger a collect or an instant
		// finish.
		if(ProcessorWindowController.Instance.IsDraging()) {
			return;
		}
		
		if (_isDone) {
			GetProduct();
		}
		else {
			OnInstanceFinishClick();
		}
	}
	
	public bool IsDone()
	{
		return _isDone;
	}
}
