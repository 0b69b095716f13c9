/*
 * Scene controller for the TutorialPanel scene. Its static Instance gives tutorial states their
 * shared shield, arrow, balloon and characters. Touches are passed to TutorialManager once the
 * start button is gone. The skip path sets ticket and point values, changes progression state,
 * saves, and may open a bonus popup.
 */
using UnityEngine;

public class TutorialSSController : SSController
{
    #region FIELD
	
	[SerializeField]
	public StoryCharacter[] storyCharacters;
	[SerializeField]
	public StoryBalloon storyBalloon;
	[SerializeField]
	public TypewriterEffect storyWriter;
	[SerializeField]
	public SmartShield smartShield;
	[SerializeField]
	public GameObject touchArea;
	[SerializeField]
	public GuideArrow arrow;
	[SerializeField]
	public GameObject handAnim;
	
    public GameObject skipButton;
    public GameObject startButton;
    
    /// <summary>
    /// Set in Awake to the most recent instance and null before that. TutWaitActionState.Init
    /// checks for this.
    /// </summary>
    static TutorialSSController _instance;
    public static TutorialSSController Instance { get { return TutorialSSController._instance; } }
	
	private void Awake() 
    {
        TutorialSSController._instance = this;
	}

    #endregion
  
    public void OnTouchAnywhere()
    {
		// While the start button is active, taps are ignored, so the first advance has to come
		// from StartTutorial.
		if(!startButton.activeInHierarchy)
		{
			TutorialManager.Instance.OnTouchAnywhere();
		}
    }
    
    /// <summary>
    /// Returning true has the scene destroyed after it is hidden.
    /// </summary>
    public override bool IsDestroyAfterHide()
    {
        return true;
    }
    
    public override void Set(object data) {
        
    }
    
    public override string GetSceneName() {
        return "TutorialPanel";
    }
 
    /// <summary>
    /// Advances the tutorial once, then hides both buttons so that later taps reach
    /// OnTouchAnywhere.
    /// </summary>
    private void StartTutorial() {
		TutorialManager.Instance.OnTouchAnywhere();
		this.startButton.SetActive(false);
		this.skipButton.SetActive(false);
    }
    
    /// <summary>
    /// Marks every tutorial finished, then sets the ticket count to 33 and points to 1200 and
    /// saves.
    /// </summary>
    private void SkipTutorial() {
		TutorialManager.Instance.SetFinishAllTutorial();
DataLogic.SetTicket(33);
						DataLogic.SetPoint(1200);
						DataLogic.Save();
		// The calls that follow change more state, so DataLogic.Save runs a second time below to
		// store those changes as well.
		NewsController.Instance.SetEnable(true);
		LevelupController.SetFieldLevelUp(1);
		LogicController.Instance.GrowUpInstantly();
		
		//Save.
		DataLogic.Save();
		ExchangeManager.Instance.SaveNormalList();
		// The bonus popup opens only when LauncherManager reports a bonus.
		if (LauncherManager.Instance.IsHavingBonus()) {
			SSSceneManager.Instance.ShowPopup("Gin_1_BonusPanel", null, null);
		}
    }
}
