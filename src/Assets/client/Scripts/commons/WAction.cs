/*
 * Holds one worker action: its state, how many times it repeats, an optional move target and
 * speed, and a wait time.
 */
using UnityEngine;

public class WAction {
	
	public Worker.State type = 0;
	public int repeatNum = 0;
	
	public Vector3 initPosition;
	public bool isMove;
	public Vector3 goToPosition;
	public float speed;
	public float waitBySecond;
	
	/// <summary>
	/// By default there is no move, the target is the zero vector, the speed is 500 and the wait is
	/// -1. The constructor leaves initPosition at its default value.
	/// </summary>
	public WAction (Worker.State type, int repeatNum, bool isMove = false, Vector3 goToPosition = new Vector3(), float speed = 500, float waitBySecond = -1) {
		this.type = type;
		this.repeatNum = repeatNum;
		this.isMove = isMove;
		this.goToPosition = goToPosition;
		this.speed = speed;
		this.waitBySecond = waitBySecond;
	}
}
