/*
 * Keeps this object centred between two anchors. Awake, Start and every Update each start a
 * coroutine that waits one frame and then moves the object, so the anchors' own updates are
 * applied first.
 */
using UnityEngine;
using System.Collections;

public class AutoFixCenterPossition : SSOrientation
{
    #region FIELD
	
	[SerializeField]
	private Transform anchor1;
	[SerializeField]
	private Transform anchor2;
	[SerializeField]
	private Transform bottomShelfPosition;
	
	#endregion

	#region MonoBehaviour system
	
	void Awake()
	{
		Reposition();
	}

	void Start() 
	{
		Reposition();
	}
	
	IEnumerator UpdatePosition()
	{
		// Wait a frame is important to update the position.
		yield return null;
		
		// Midpoint of the anchors: anchors at x=0 and x=4 give x=2.
		Vector3 anchorAverage = (anchor1.position + anchor2.position) / 2f;
		if (bottomShelfPosition == null)
		{
			gameObject.transform.position = anchorAverage;
		}
		else
		{
			// With a shelf set, only x follows the anchors, y sits a fixed offset below the shelf,
			// and z is kept.
			gameObject.transform.position = new Vector3(anchorAverage.x, bottomShelfPosition.position.y - 0.15845066f, gameObject.transform.position.z);
		}
	}
    #endregion
    
    #region METHODS
	
	void Reposition()
	{
		// Coroutines cannot start on an inactive object, so the move is skipped there.
		if (gameObject.activeInHierarchy)
		{
			StartCoroutine(UpdatePosition());
		}
	}

    #endregion
    
    // Update for anchor are already moved.
    #region UPDATA
	void Update() 
	{
		Reposition();
	}
    #endregion
}
