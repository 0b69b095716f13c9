/*
 * Reads a response's status code and message from JSON, treating any nonzero code as an error.
 */
using UnityEngine;

public class MetaData {

	public int code;
	public string message;
	
	public MetaData()
	{
		
	}
	public void LoadFromJson(JSONObject json)
	{
		code = (int)json.GetField("code").n ;
		message = json.GetField("message").str;
	}


	public bool HasError()
	{
		return code != 0;
	}
}
