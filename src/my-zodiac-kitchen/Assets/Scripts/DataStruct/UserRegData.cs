/*
 * Keeps a lazily created shared token read from a JSON response and also stores it in PlayerPrefs
 * under "token"; the invitation code starts empty.
 */
using UnityEngine;

public class UserRegData {

	private static UserRegData _instance;
	public static UserRegData Instance
	{
		
		get {
			if(_instance == null)
			{
				_instance = new UserRegData();
			}
			return _instance;
		}
	}
	
	public UserRegData()
	{
		
	}

	public string token;
	public string invitationCode = string.Empty;
	
	public void LoadFromJson(JSONObject json)
	{
		this.token = json.GetField("token").str;
        PlayerPrefs.SetString("token", token);
	}

}
