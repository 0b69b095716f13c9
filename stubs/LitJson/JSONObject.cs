// Stand-in for JSONObject (the old ArrayList-based Unity JSON class): real parsing, handed on to Newtonsoft.Json (JToken).
using System;
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;

public class JSONObject
{
	public enum Type { NULL, STRING, NUMBER, OBJECT, ARRAY, BOOL }

	public Type type = Type.NULL;
	public ArrayList list;   // the children (JSONObject) of an array or object, in order
	public string str;
	public float n;
	public bool b;
	List<string> fieldNames; // the names of an object's children, parallel to list

	public JSONObject(string str)
	{
		JToken token = null;
		if (!string.IsNullOrEmpty(str))
		{
			try
			{
				Newtonsoft.Json.JsonTextReader reader = new Newtonsoft.Json.JsonTextReader(new System.IO.StringReader(str));
				reader.DateParseHandling = Newtonsoft.Json.DateParseHandling.None;
				token = JToken.ReadFrom(reader);
			}
			catch (Newtonsoft.Json.JsonException) { token = null; }
		}
		Load(token);
	}

	JSONObject(JToken token)
	{
		Load(token);
	}

	void Load(JToken token)
	{
		if (token == null)
			return;
		switch (token.Type)
		{
		case JTokenType.Object:
			type = Type.OBJECT;
			list = new ArrayList();
			fieldNames = new List<string>();
			foreach (JProperty p in ((JObject)token).Properties())
			{
				fieldNames.Add(p.Name);
				list.Add(new JSONObject(p.Value));
			}
			break;
		case JTokenType.Array:
			type = Type.ARRAY;
			list = new ArrayList();
			foreach (JToken t in (JArray)token)
				list.Add(new JSONObject(t));
			break;
		case JTokenType.Integer:
		case JTokenType.Float:
			type = Type.NUMBER;
			n = token.Value<float>();
			break;
		case JTokenType.Boolean:
			type = Type.BOOL;
			b = token.Value<bool>();
			break;
		case JTokenType.Null:
		case JTokenType.Undefined:
			type = Type.NULL;
			break;
		default:
			type = Type.STRING;
			str = token.Value<string>();
			break;
		}
	}

	// The named child of an object; null when there is no such field (or this is not an object).
	public JSONObject GetField(string name)
	{
		if (type != Type.OBJECT)
			return null;
		int i = fieldNames.IndexOf(name);
		return i < 0 ? null : (JSONObject)list[i];
	}
}
