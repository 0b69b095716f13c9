using UnityEngine;

public class TestBallHUD : MonoBehaviour 
{
	/// <summary>
	/// The test.
	/// </summary>
	public BallMovingAnimation test;
}
