/*
 * Shows which processing slots on a page of pads are locked, and sends taps on locked pads to the
 * shop popup. Refresh reads the current processor's level, and OnPadClick closes the processor
 * window before opening the shop.
 */
using UnityEngine;

public class ProcessingPageContent : PageContent {
	
	[SerializeField]
	private UISprite[] padSprites;
	[SerializeField]
	private UISprite[] lockSprites;
	[SerializeField]
	private UILabel[] textLabels;
	[SerializeField]
	private BoxCollider[] boxColliders;

	public override void Refresh (int page)
	{
		int processorId = ProcessorWindowController.Instance.GetCurrentProcessorId();
		// A processor has three open slots plus its level, so at level 2 slots 0 to 4 are open.
		int unlockedSlots = DataLogic.GetLevelProcessor(processorId) + 3;

		bool[] unlock = new bool[Global.PROCESSOR_MAX_PROCESSING];
		for(int i = 0; i < Global.PROCESSOR_MAX_PROCESSING; i++)
		{
			unlock[i] = i < unlockedSlots;
		}
		
		int numPad = padSprites.Length;
		// Pages count from 1, so with four pads page 2 covers slots 4 to 7.
		int startPad = (page-1)*numPad;
		
		for(int i = 0; i < padSprites.Length; i++)
		{
			bool isLocked = !unlock[startPad+i];
			lockSprites[i].gameObject.SetActive(isLocked);
			textLabels[i].gameObject.SetActive(isLocked);
			// Only locked pads take taps, so tapping an open pad does nothing here.
			boxColliders[i].enabled = isLocked;
		}
	}

	private void OnPadClick()
	{
		if(IsMoving)
			return;
		ProcessorWindowController.Instance.HideNow();
		ProcessorController.Instance.ShowShopPopup();
	}
}
