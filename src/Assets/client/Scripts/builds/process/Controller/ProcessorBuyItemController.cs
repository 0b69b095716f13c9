/*
 * Fills one cell of the processor shop list from the processor tables and saved progress. Set
 * looks up the processor row and shows its description and gold price. For an owned processor
 * below max level it shows the next level's row instead. It then lights the stars and applies the
 * visual state that DataLogic reports. SetState toggles the locked, unlock and bought roots, the
 * background sprite and the icon tint. Awake calls Refresh, which reruns Set with the serialized
 * id, and buy clicks go to the list controller with this cell's id.
 */
using UnityEngine;

public class ProcessorBuyItemController : ListItemController
{
	[SerializeField]
	protected int m_Id;
	public int Id 
	{
		get
		{
			return m_Id;
		}
		set
		{
			m_Id = value;
		}
	}
	
	[SerializeField]
	protected GameObject locked;
	[SerializeField]
	protected GameObject unlock;
	[SerializeField]
	protected GameObject bought;
	
	[SerializeField]
	protected UISprite icon;
	[SerializeField]
	protected UISprite title;
	[SerializeField]
	protected UISysFontLabel content;
	[SerializeField]
	protected UILabelAutoSize point;
	[SerializeField]
	protected UISprite textLock;
	[SerializeField]
	protected UISysFontLabel requireText;
	[SerializeField]
	protected ProcessorBuyController listCtrl;
	[SerializeField]
	protected UISprite[] stars;
	[SerializeField]
	protected UISprite buttonLabel;
	[SerializeField]
	protected UISprite bgCell;
	[SerializeField]
	protected UISprite doneBuy;
	[SerializeField]
	protected UISprite newSprite;

	public ProcessorBuyState State
	{
		get
		{
			return m_state;
		}
	}

	private ProcessorBuyState m_state;
	private DProcessor dataProcessor;
    public DProcessor DataProcessor
    {
        get { return dataProcessor; }
    }

	void Awake ()
	{
		Refresh();
	}

	public void Set(int id)
	{
		m_Id = id;
		dataProcessor = DProcessorTable.GetProcessor(id);
		icon.spriteName = "processor_"+id;
		icon.MakePixelPerfect();
		
		title.spriteName = "label_processor_"+id;
		title.MakePixelPerfect();
		// The multiplication runs after MakePixelPerfect, so the enlargement of about 43 percent
		// works from the size that call sets.
		title.transform.localScale *= 1.428571428571429f;

		bool isBoughtProcessor = DataLogic.IsBoughtProcessor(id);
		content.Text = dataProcessor.description;
		point.text = dataProcessor.price_buy_gold.ToString();
		// An owned processor at max level keeps the base row's description and price, because only
		// the not-max branch swaps in next-level data.
		if(isBoughtProcessor)
		{
			bool isLevelMax = DataLogic.IsLevelMaxProcessor(id);
			
			if(!isLevelMax)
			{
				DLevelProcessor nextLevelData = DataLogic.GetNextLevelProcessor(id);
				content.Text = nextLevelData.description;
				point.text = nextLevelData.price_buy_gold.ToString();
			}
		}
		SetLevel();
		
		// DataLogic returns the state as an integer, and it is cast straight to the enum; any
		// value outside LOCK, UNLOCK and MAX falls to the default case in SetState.
		SetState((ProcessorBuyState)DataLogic.GetProcessorState(m_Id));
		

		// Puts a line break before every occurrence of the localized "ga" text, so each such
		// segment of the requirement text starts on its own line.
		string rawText = dataProcessor.shop_description;
		string dotText = Localization.instance.Get("ga");
		rawText = rawText.Replace(dotText, "\n"+dotText);
		requireText.Text = rawText;
	}

	/// <summary>
	/// The state is stored before the visuals change, so State matches the last call even if a
	/// sprite assignment fails later.
	/// </summary>
	public void SetState(ProcessorBuyState state)
	{
		m_state = state;
		switch(state)
		{
		case ProcessorBuyState.LOCK:
			newSprite.gameObject.SetActive(false);
			doneBuy.gameObject.SetActive(false);
			// LOCK does not touch requireText or buttonLabel, so both keep whatever the previous
			// state left on them.
			bgCell.spriteName = "bg_cell";
			content.gameObject.SetActive(true);
			EnableContent(true, false, false);
			textLock.enabled = true;
			// A grey tint at about 36 percent of white marks a locked icon; every other case
			// resets the tint to full white.
			icon.color = new Color(0.357f, 0.357f, 0.357f, 1);
			break;
		case ProcessorBuyState.UNLOCK:
			newSprite.gameObject.SetActive(true);
			doneBuy.gameObject.SetActive(false);
			bgCell.spriteName = "bg_cell_create";
			content.gameObject.SetActive(true);
			textLock.enabled = false;
			EnableContent(false, true, false);
			requireText.enabled = false;
			icon.color = new Color(1f, 1f, 1f, 1f);
			buttonLabel.spriteName = "label_create";
			buttonLabel.MakePixelPerfect();
			break;
		case ProcessorBuyState.MAX:
			newSprite.gameObject.SetActive(false);
			doneBuy.gameObject.SetActive(true);
			bgCell.spriteName = "bg_cell_lvup";
			content.gameObject.SetActive(false);
			textLock.enabled = false;
			EnableContent(false, false, true);
			requireText.enabled = false;
			icon.color = new Color(1f, 1f, 1f, 1f);
			break;
		// Handles any state other than LOCK, UNLOCK and MAX: it uses the level-up background with
		// the unlock root and the point label on the button.
		default:
			newSprite.gameObject.SetActive(false);
			doneBuy.gameObject.SetActive(true);
			bgCell.spriteName = "bg_cell_lvup";
			content.gameObject.SetActive(true);
			textLock.enabled = false;
			EnableContent(false, true, false);
			requireText.enabled = false;
			icon.color = new Color(1f, 1f, 1f, 1f);
			buttonLabel.spriteName = "label_point";
			buttonLabel.MakePixelPerfect();
			break;
		}
	}

	/// <summary>
	/// SetState passes exactly one true value in each case, so only one of the three roots is
	/// visible at a time.
	/// </summary>
	private void EnableContent(bool isLock, bool isUnlock, bool isBought)
	{
		locked.SetActive(isLock);
		unlock.SetActive(isUnlock);
		bought.SetActive(isBought);
	}

	public void OnBuyClick()
	{
		listCtrl.OnBuyClick(Id);
	}
	
	public void Refresh()
	{
		Set(m_Id);
	}
	
	/// <summary>
	/// A negative level hides every star. Otherwise the first `level` stars are on: level 2 gives
	/// stars 0 and 1 on and star 2 off. The loop always indexes 0 to 2, so stars needs at least
	/// three entries, and a level of 3 or more lights all of them.
	/// </summary>
	public void SetLevel()
	{
		int level = DataLogic.GetLevelProcessor(m_Id);
		if(level < 0)
		{
			ShowAllStars(false);
			return;
		}
		ShowAllStars(true);
		for(int i = 0; i < 3; i ++)
		{
			if(i < level)
				stars[i].spriteName = "icon_star_on";
			else
				stars[i].spriteName = "icon_star_off";
		}
	}

	private void ShowAllStars(bool isShow)
	{
		foreach(var star in stars)
			star.gameObject.SetActive(isShow);
	}


}
