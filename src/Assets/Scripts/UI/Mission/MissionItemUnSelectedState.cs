/*
 * Unselected state for a mission item: starting it only hides the select frame, and ending it
 * changes nothing.
 */
using UnityEngine;

public class MissionItemUnSelectedState : MissionItemState
{

	#region implemented abstract members of MissionItemState

	public override void StartState ()
	{
		mHost.selectFrame.SetActive (false);
	}

	public override void EndState ()
	{
	}

	public override string GetNameState ()
	{
		return "MissionItemUnSelectedState";
	}

	#endregion

}
