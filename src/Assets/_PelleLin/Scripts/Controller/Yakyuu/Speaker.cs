/*
 * Shows a random line of dialogue on a label, drawn from a table of message groups keyed by game
 * event. Three notifyChanges overloads map a batting result, a game state or the final-round flag
 * to a group key, and _updateMessage picks one entry from that group. The Animation component is
 * fetched lazily, so InitAnimation works even if it runs before Start.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Speakerの挙動
/// </summary>
public class Speaker : MonoBehaviour {
	
	/// <summary>
	/// 状態ごとのメッセージを定義する
	/// </summary>
	private Dictionary<int, string[]> _speakContent =
		new Dictionary<int, string[]>()
		{
			{0, new string[]{
				"衝啊!",
				"開始了",
				"一起玩吧!!"
			}},
			{1, new string[]{
				"好可惜！",
				"加油啊！",
				"嗯…",
				"看準球啊!",
				"喂！"
			}},
			{2, new string[]{
				"不錯嘛",
				"唔･･･",
				"厲害哦!!"
			}},
			{3, new string[]{
				"不好。",
				"嘿!!"
			}},
			{4, new string[]{
				"我才不會輸!!",
				"喔哦哦哦!!",
				"哇啊啊!!"
			}},
			{5, new string[]{
				"再來玩啊!!"
			}}
		};

	/// <summary>
	/// メッセージ更新用のLabel
	/// </summary>
	public UISysFontLabel mContent;
	public UISprite mSpeakerFace;

	// Use this for initialization
	void Start () {
		if (null == this._initialAnimation) {
			this._initialAnimation = this.gameObject.GetComponent<Animation>();
		}
	}
	
	// Update is called once per frame
	void Update () {
	}

	/// <summary>
	/// 初期化用のアニメーションを呼び出す
	/// </summary>
	public void InitAnimation() {
		if (null == this._initialAnimation) {
			this._initialAnimation = this.gameObject.GetComponent<Animation>();
		}
		this._initialAnimation.Play();
	}

	/// <summary>
	/// バッティング結果によるメッセージ更新
	/// </summary>
	/// <param name="roundRes">Round res.</param>
	public void notifyChanges(YakyuuController.BattResult roundRes) {
		// Any batting result other than Bad, Normal or Perfect keeps key 0, the opening group.
		int id = 0;
		switch (roundRes) {
		case YakyuuController.BattResult.Bad:
			id = 1;
			break;
		case YakyuuController.BattResult.Normal:
			id = 2;
			break;
		case YakyuuController.BattResult.Perfect:
			id = 3;
			break;
		}
		this._updateMessage(id);
	}

	/// <summary>
	/// ゲームステータスによるメッセージ更新
	/// </summary>
	/// <param name="state">State.</param>
	public void notifyChanges(YakyuuController.State state) {
		// States other than StandBy and End also fall back to key 0.
		int id = 0;
		switch (state) {
		case YakyuuController.State.StandBy:
			id = 0;
			break;
		case YakyuuController.State.End:
			id = 5;
			break;
		}
		this._updateMessage(id);
	}

	/// <summary>
	/// ラウンド進捗状態によるメッセージ更新
	/// </summary>
	public void notifyChanges(bool isFinalRound = false) {
		// A false flag leaves the current text unchanged.
		if (isFinalRound) {
			this._updateMessage(4);
		}
	}

	/// <summary>
	/// Speakerのメッセージを更新する
	/// </summary>
	/// <param name="key">Key.</param>
	private void _updateMessage(int key) {
		string[] msgs;
		this._speakContent.TryGetValue(key, out msgs);
		// A key missing from the table leaves msgs null and the label untouched.
		if (null != msgs) {
			// The integer Range excludes its upper bound, so with 5 messages rdmIdx runs from 0 to
			// 4.
			int rdmIdx = UnityEngine.Random.Range(0, msgs.Length);
			this.mContent.Text = msgs[rdmIdx];
		}
	}

	private Animation _initialAnimation;
}
