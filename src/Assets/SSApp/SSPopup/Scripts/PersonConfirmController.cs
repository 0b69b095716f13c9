/*
 * Fills a person confirmation popup from PersonConfirmData by setting the base fields, then the
 * coin sprite and price. When the panel finishes showing, it raises the data's show-finish event.
 * On OK it plays the data's sound, then runs the base OK handling.
 */
using UnityEngine;

public class PersonConfirmController : PopupPersonController {
	[SerializeField]
	private UISprite coinImage;
	[SerializeField]
	private LabelAlignCenter price;
	
	public override void Set(object obj) {
		base.Set(obj);
		
		PersonConfirmData data = (PersonConfirmData)obj;
		
		this.coinImage.spriteName = data.coinImageName;
		this.coinImage.MakePixelPerfect();
		this.price.text = data.price.ToString();
	}
	
	protected override void OnFinishShowPanel(string sceneName) {
		base.OnFinishShowPanel(sceneName);
		PersonConfirmData data = (PersonConfirmData)this.m_PopupData;
		data.OnShowFinish();
	}

	protected override void OnOkClick()
	{
		PersonConfirmData data = (PersonConfirmData)this.m_PopupData;
		SoundManager.Instance.SE(data.se_ok);
		base.OnOkClick();
	}
}
