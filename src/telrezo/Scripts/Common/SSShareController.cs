using UnityEngine;

public class ShareInfo
{
	public int type;
	public string text;
	public string imgPath;

	public ShareInfo (int type, string text, string imgPath)
	{
		this.type = type;
		this.text = text;
		this.imgPath = imgPath;
	}
}
