/*
 * A click toggles the off state, plays a sound, updates the icon and background, and sends the new
 * state to the target's named method.
 */
using UnityEngine;

/**
 *  ON/OFF 切り替えをするスクリプトです.
 */
public class ButtonOnOff : MonoBehaviour
{
	#region Serialized Variables
	/**
	 * 実行させるコンポーネントが付いたオブジェクト.
	 */
	[SerializeField]
	private GameObject target;
	
	/**
	 * targetに実行させる関数名.
	 */
	[SerializeField]
	private string functionName;
	
	/**
	 * ボタンを押す前の状態にした時に表示するアイコン.
	 */
	[SerializeField]
	private GameObject offIcon;
	
	/**
	 * 背景の色変え用.
	 */
	[SerializeField]
	private UISprite background;
	#endregion
	
	private bool offState = false;
	
	#region MonoBehaviour methods
	#endregion
	
	#region Private methods
	/**
	 * ボタンの処理.
	 */
	private void OnClick()
	{
		SoundManager.Instance.SE("se2");
		offState = !offState;
		SetState( offState );
		// offState is the message argument, and DontRequireReceiver means a target without that
		// method raises no error.
		target.SendMessage( functionName, offState, SendMessageOptions.DontRequireReceiver );
	}
	
	/// <summary>
	/// Callable from outside to sync the visuals without the sound or the message.
	/// </summary>
	public void SetState( bool offS ) 
	{
		offState = offS;
		if ( offState ) {
			offIcon.SetActive( true );
			background.spriteName = "btn_on";

		}else{
			offIcon.SetActive( false );
			background.spriteName = "btn";
		}
	}
	#endregion
}
