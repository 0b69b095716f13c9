/*
 * Holds version info read from JSON and turns it into a notice type by comparing the received
 * value with Global.GAME_VERSION.
 */
using UnityEngine;

public class VersionData {
	public int type;
	public int Value;
	public string text;
	public string url;

	private static VersionData _instance;
	public static VersionData Instance
	{
		
		get {
			if(_instance == null)
			{
				_instance = new VersionData();
			}
			return _instance;
		}
	}
	
	public VersionData()
	{
		
	}
	
	public void LoadFromJson(JSONObject json)
	{
		this.type = (int)json.GetField("type").n;
        this.Value = (int)json.GetField("value").n;
		this.text = json.GetField("text").str;
        this.url = json.GetField("url").str;
	}

	public bool IsVersionUp(){
		return Value > Global.GAME_VERSION;
	}

	/// <summary>
	/// A notice is picked only when the value is above the game version: type 0, 1 or 2 maps to
	/// notice only, force update or maintenance, and anything else gives NO_UPDATE.
	/// </summary>
	public NoticeType GetNoticeType(){
		if (IsVersionUp()){
			switch(type){
				case 0: return NoticeType.NOTICE_ONLY;   
				case 1: return NoticeType.FORCE_UPDATE;
				case 2: return NoticeType.MAINTAINANCE;
			}
		}
		return NoticeType.NO_UPDATE;
	}
}
