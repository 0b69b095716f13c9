/*
 * Turns a mouse drag that starts inside the rectangle between limitTopLeft and limitBottomRight
 * into horizontal movement of cabinetMover. On release it asks the controller to change page or
 * snap back. A press enters DOWN, becomes DRAG once it has moved more than MIN_DISTANCE_FOR_DRAG
 * in world x, and returns to UP on release. SetEnable, a running tutorial or a moving controller
 * suspends all input handling.
 */
using UnityEngine;

public class WareHouseDrapManager : MonoBehaviour
{
	/// <summary>
	/// Compared against a speed in cabinetMover local units per second.
	/// </summary>
	const float MIN_SPEED_FOR_FAST_DRAG_MODE = 800; //pixel a second
	const float MIN_DISTANCE_FOR_DRAG = 0.03f;
	
	enum MouseState
	{
		UP,
		DOWN,
		DRAG
	};

	[SerializeField]
	WareHouseController wareHouseController;
	
	[SerializeField]
	Transform cabinetMover;
	
	[SerializeField]
	Transform center;
	
	[SerializeField]
	Transform limitTopLeft;

	[SerializeField]
	Transform limitBottomRight;
	
	bool isDraging;
	Vector3 offset = Vector3.zero;
	Vector3 ogiLocalPossion;
	Vector3 ogiWorldPossion;
	/// <summary>
	/// Static so the static SetEnable can reset it.
	/// </summary>
	static MouseState mouseState;
	float lastMouseDown;
	
	private static bool _isEnable = true;
	public static void SetEnable(bool isEnable)
	{
		_isEnable = isEnable;
		// After re-enabling, a held button must start a new press inside the rectangle.
		mouseState = MouseState.UP;
	}
	
	private static WareHouseDrapManager _instance;
	public static WareHouseDrapManager Instance
	{
		get
		{
			return _instance;
		}
	}
	
	public bool IsDraging{get{return isDraging;}}
	
	void Awake()
	{
		// If there are several instances, the last one to wake becomes Instance.
		_instance = this;
		ogiWorldPossion = cabinetMover.position;
		ogiLocalPossion = cabinetMover.localPosition;
	}
	
	void Update()
	{
		if(!_isEnable || TutorialManager.Instance.IsRunningTutorial)
			return;

		if(wareHouseController.IsMoving)
			return;
		
		if(Input.GetMouseButton(0))
		{
			if(mouseState == MouseState.UP)
			{
				Vector3 mousePosition = MouseWorldPosition();
				if(InSquare(mousePosition))
				{
					ogiWorldPossion = cabinetMover.position;
					ogiLocalPossion = cabinetMover.localPosition;
					// The offset keeps the grabbed point fixed relative to the mover while
					// dragging.
					offset = ogiWorldPossion - mousePosition;
					mouseState = MouseState.DOWN;
					lastMouseDown = Time.realtimeSinceStartup;
				}
			}
			else
			{
				Vector3 mousePosition = MouseWorldPosition() + offset;
				// Only x follows the mouse, and y and z stay where they were at the press.
				mousePosition.y = ogiWorldPossion.y;
				mousePosition.z = ogiWorldPossion.z;
				
				// Once in DRAG, later moves no longer need to pass the threshold.
				if(Mathf.Abs(mousePosition.x - ogiWorldPossion.x) > MIN_DISTANCE_FOR_DRAG || mouseState == MouseState.DRAG)
				{
					if(mouseState == MouseState.DOWN)
					{
						isDraging = true;
						wareHouseController.StartDrag();
					}
						
					mouseState = MouseState.DRAG;
					if(mousePosition.x < ogiWorldPossion.x)
					{					
						// PreDrag decides for each direction whether the mover may follow; false
						// leaves it in place for that frame.
						if(wareHouseController.PreDrag(SIDE.LEFT))
							cabinetMover.position = mousePosition;
					}
					else if(mousePosition.x > ogiWorldPossion.x)
					{
						if(wareHouseController.PreDrag(SIDE.RIGHT))
							cabinetMover.position = mousePosition;
					}
						
				}	
			}
			
		}
		else if(Input.GetMouseButtonUp(0))
		{
			if(mouseState == MouseState.DRAG)
			{
				isDraging = false;
				wareHouseController.EndDrag();
				Vector3 currentPossion = cabinetMover.localPosition;
				// Timed from the press, not from when the drag began. For example, 400 units in
				// 0.4 s gives 1000, which is at least 800, so a leftward release calls NextPage.
				float deltaTime = Time.realtimeSinceStartup - lastMouseDown;
				float distance = Mathf.Abs(ogiLocalPossion.x - currentPossion.x);
				float speed = distance / deltaTime;
				if(speed >= MIN_SPEED_FOR_FAST_DRAG_MODE)
				{
					if(currentPossion.x < ogiLocalPossion.x)
					{
						wareHouseController.NextPage();
					}
					else if(currentPossion.x > ogiLocalPossion.x)
					{
						wareHouseController.PrevPage();
					}
				}
				else
				{
					// If the cabinet passed limitTopLeft's x it goes to the next page, if it
					// passed limitBottomRight's x it goes to the previous one, and otherwise it
					// snaps back.
					WareHouseCabinet cabinet = wareHouseController.GetCurrentCabinet();
					
					Vector3 cabinetPosition = cabinet.transform.position;
					if(cabinetPosition.x <= limitTopLeft.position.x)
					{
						wareHouseController.NextPage();
					}
					else if(cabinetPosition.x >= limitBottomRight.position.x)
					{
						wareHouseController.PrevPage();
					}
					else
					{
						wareHouseController.FixPosition();
					}
				}
			}	
			// Every release ends in UP, including a press that never became a drag.
			mouseState = MouseState.UP;
		}		
	}
	
	Vector3 MouseWorldPosition()
	{
		Vector3 mousePosition = new Vector3(Input.mousePosition.x, Input.mousePosition.y, cabinetMover.position.z);
		return UICamera.mainCamera.ScreenToWorldPoint(mousePosition);
	}
	
	/// <summary>
	/// The bounds are strict, with limitTopLeft having the larger y.
	/// </summary>
	bool InSquare(Vector3 point)
	{
		if(point.x > limitTopLeft.position.x)
		{
			if(point.x < limitBottomRight.position.x)
			{
				if(point.y < limitTopLeft.position.y)
				{
					if(point.y > limitBottomRight.position.y)
						return true;
				}
			}
		}
		
		return false;
	}
}
