/*
 * Scene controller for the ball-fly scene; it ignores whatever data Set receives.
 */
using UnityEngine;

public class BallFlySSController : SSController 
{
	public override void Set(object data)
	{
	
	}
}
