/*
 * Spawns a login-bonus container once the scene has run past a random delay and the next
 * login-bonus time from DataLogic has passed, then hands out its treasure when the player taps it.
 * Update polls the timing, LoginBonus builds the container from the cache on first use and sends
 * it in, and OnTouch passes a tap to UserGetBonusLogin, which credits the item and sends the
 * container out. If the warehouse is full, it re-enables the collider instead.
 */
using UnityEngine;

public class BonusController : MonoBehaviour, ITouch
{
	[SerializeField]
	private Way way;
	[SerializeField]
	private CacheManager m_CacheCtrl;
	[SerializeField]
	private Camera m_Camera;
	private BonusContainer bonusContainer;
	private float delay = 5f;

	private void Awake()
	{
		// The integer overload of Random.Range excludes its upper bound, so the delay is a whole
		// number of seconds from 5 to 9.
		delay = Random.Range(5, 10);
		if (m_CacheCtrl == null)
		{
			m_CacheCtrl = Global.gameCacheCtrl;
		}
	}

	public string GetTag()
	{
		return "Bonus";
	}

	private void Update()
	{
		if (TutorialManager.Instance.IsRunningTutorial)
		{
			return;
		}
		// A non-negative difference means the current game time is at or after the next
		// login-bonus time.
		if (Time.timeSinceLevelLoad > delay && GameTime.Now.Subtract(DataLogic.NextLoginBonus()).TotalSeconds >= 0.0)
		{
			LoginBonus();
		}
	}

	private void LoginBonus()
	{
		DTreasure dTreasure = DataLogic.LoginBonus();
		if (dTreasure != null)
		{
			// The container is built once and reused; later bonuses only replace its treasure and
			// call GoIn again.
			if (bonusContainer == null)
			{
				GameObject instanceObject = m_CacheCtrl.GetInstanceObject("BonusContainer");
				instanceObject.transform.parent = way.transform;
				instanceObject.transform.localScale = Vector3.one;
				instanceObject.transform.localPosition = new Vector3(1000f, 1000f, 0f);
				bonusContainer = instanceObject.GetComponent<BonusContainer>();
				bonusContainer.Init(way);
				LookAtCamera lookAtCamera = instanceObject.GetComponent<LookAtCamera>();
				lookAtCamera.SetCamera(m_Camera);
				GameObject dogObject = m_CacheCtrl.GetInstanceObject("Dog");
				bonusContainer.SetAnimation(dogObject);
			}
			if (bonusContainer != null)
			{
				bonusContainer.treasure = dTreasure;
				bonusContainer.GoIn();
			}
		}
	}

	public void OnTouch(GameObject go, Vector3 delta)
	{
		// A zero delta is treated as a tap rather than a drag. The collider is turned off before
		// crediting, so a second tap cannot claim the same treasure.
		if (delta == Vector3.zero && bonusContainer != null)
		{
			bonusContainer.SetCollider(isEnable: false);
			UserGetBonusLogin(bonusContainer.treasure);
		}
	}

	private void UserGetBonusLogin(DTreasure bonus)
	{
		bool isReceived = true;
		if (bonus != null)
		{
			switch (bonus.item_id)
			{
			case Global.TICKET_CODE:
				DataLogic.AddTicket(bonus.quantity);
				break;
			default:
			{
				int addResult = DataLogic.AddFood(bonus.item_id, bonus.quantity);
				// AddFood returning -1 is handled as a full warehouse: the bonus is not received,
				// a popup is shown and the collider is re-enabled so the player can tap again.
				if (addResult == -1)
				{
					isReceived = false;
					GamePopup.ShowFullWareHouse();
					bonusContainer.SetCollider(isEnable: true);
				}
				break;
			}
			}
			// The dog worker is unlocked for any non-null bonus, including the full-warehouse
			// case.
			DataLogic.UnlockSpecialWorker(DPerson.PERSON_ID_DOG);
		}
		if (isReceived)
		{
			GamePopup.ShowBonusLogin(bonus.item_id, bonus.quantity);
			bonusContainer.GoOut();
		}
	}
}
