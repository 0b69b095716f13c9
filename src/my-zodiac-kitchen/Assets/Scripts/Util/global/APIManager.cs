/*
 * Runs one HTTP GET or POST as a Unity coroutine and keeps the outcome on the component for the
 * caller to read afterwards. Each call first clears the previous result with Reset and prefixes
 * the path with API.PREFIX and a version from Global. It then builds the URL and escaped query
 * string, waits on a WWW request, and sets LastStatus, LastStatusCode, ResultString, ResultImage
 * and LastMeta. Callers must let the coroutine finish before reading results. Two overlapping
 * calls on one instance overwrite each other's state.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// API接続管理クラス
/// </summary>
public class APIManager : MonoBehaviour {
	private static bool overridden = false;
	private string _ResultString;
	private Texture2D _ResultImage;
	private JSONObject _ResultJson;
	private bool _LastStatus;
	private int _LastStatusCode;
	private MetaData _LastMeta;

	private static string HOST = "game-api.example/";
	private static string PROTOCOL = "https://";
	private static string DEFAUT_FORMAT = "json";
	/// <summary>
	/// Only the first call changes HOST and PROTOCOL; the overridden flag turns every later call
	/// into a no-op.
	/// </summary>
	public static void _SetHost(string host, string protocol, int port, string site) {
		if(!overridden) {
			HOST = host;
			PROTOCOL = protocol;
			overridden = true;
		}
	}
	public static string WebHostUrl {
		get {
			return ApiHostUrl;
		}
	}
	public static string ApiHostUrl {
		get {
			// Protocol and host are joined directly, so HOST carries its own trailing slash and
			// each path is appended right after it.
			return PROTOCOL+ HOST;
		}
	}

	public string ResultString {
		get {
			return _ResultString;
		}
	}
	public Texture2D ResultImage {
		get {
			return _ResultImage;
		}
	}

	public JSONObject ResultJson {
		get {
			// Parses ResultString on first access and keeps the parsed object until Reset clears
			// it, so repeated reads parse only once.
			if(_ResultJson == null) {
				_ResultJson = new JSONObject(_ResultString);
			}
			return _ResultJson;
		}
	}

	public bool LastStatus {
		get {
			return _LastStatus;
		}
	}
	public int LastStatusCode {
		get {
			return _LastStatusCode;
		}
	}
	public MetaData LastMeta {
		get {
			return _LastMeta;
		}
	}

	/// <summary>
	/// Runs at the start of each request. Until the response is handled, LastStatus reads true and
	/// LastStatusCode reads 1.
	/// </summary>
	private void Reset() {
		_ResultString = string.Empty;
		_ResultImage = null;
		_ResultJson = null;
		_LastStatus = true;
		_LastStatusCode = 1;
		_LastMeta = null;
	}

	/// <summary>
	/// API GETリクエスト実行
	/// </summary>
	/// <param name='path'>
	/// Path.
	/// </param>
	public IEnumerator CallGetRequest(string path, bool isImage = false) {
		return CallGetRequest(path, new Dictionary<string, object>(), isImage);
	}

	/// <summary>
	/// API GETリクエスト実行
	/// </summary>
	/// <param name='path'>
	/// Path.
	/// </param>
	/// <param name='query'>
	/// Query.
	/// </param>
	public IEnumerator CallGetRequest(string path, Dictionary<string, object> query, bool isImage = false) {
		Reset ();
		// Only the API.TRICK path uses API_URAWAZA_VERSION. Every other path gets API_VERSION, so
		// "/x" becomes API.PREFIX + "0" + "/x".
		if(path == API.TRICK)
			path=API.PREFIX+ Global.API_URAWAZA_VERSION + path;
        else
			path=API.PREFIX+ Global.API_VERSION + path;

		
		string url = FormatUrl(path);
		
		if (isImage)
		{
			url = FormatUrlImage(path);
		}
		string queryString = FormatQueryString(query);
		
		if(Global.IsDebug) { 
			Debug.Log("GET " + path + " querystring: " + queryString); 
		}
		
		string fullurl = url;
		if(queryString.Length > 0) { fullurl = fullurl + "?" + queryString; }
		
		WWW www= new WWW(fullurl);
		
		yield return www;
		if(www.error != null) { 
			_LastStatus = false;
			// The status code is read from the first word of the error text, so "404 Not Found"
			// gives 404. Text that does not start with a number gives -1.
			string[] statusLine = www.error.Split(' ');
			try {
				_LastStatusCode = int.Parse(statusLine[0]);
			} catch {
				_LastStatusCode = -1;
		    }

			
		} else {
			_ResultString = www.text;
			_ResultImage = isImage ? www.texture : null;
			// Reading ResultJson parses the body. A JSON body sets LastMeta from its "meta" field
			// and status 200. A non-null image gives an empty MetaData and 200. Anything else
			// counts as a failure with 503.
			if(ResultJson.type != JSONObject.Type.NULL)
			{
				_LastMeta = new MetaData();
			    _ResultJson = new JSONObject(_ResultString);
			    _LastMeta.LoadFromJson(_ResultJson.GetField("meta"));
			    _LastStatusCode = 200;
				if(Global.IsDebug) Debug.Log(_ResultString);
			}
			else if(_ResultImage != null)
			{
				_LastMeta = new MetaData();
				_LastStatusCode = 200;
			}
			else
			{
				_LastStatus = false;
				_LastStatusCode = 503;
			}
		}
		// The request is disposed on both branches, after the fields above hold what they need.
		www.Dispose();
	}

	/// <summary>
	/// API POSTリクエスト実行
	/// </summary>
	/// <param name='path'>
	/// Path.
	/// </param>
	public IEnumerator CallPostRequest(string path) {
		return CallPostRequest(path, new Dictionary<string, object>());
	}

	/// <summary>
	/// API POSTリクエスト実行
	/// </summary>
	/// <param name='path'>
	/// Path.
	/// </param>
	/// <param name='query'>
	/// Query.
	/// </param>
	public IEnumerator CallPostRequest(string path, Dictionary<string, object> query) {
		Reset ();
		// An empty query gets a "_" key with an empty value, so the body sent is "_=" rather than
		// empty.
		if(query.Count == 0) { query.Add("_", string.Empty); }
		if(path == API.TRICK)
			path=API.PREFIX+ Global.API_URAWAZA_VERSION + path;
		else
			path=API.PREFIX+ Global.API_VERSION + path;
		
		string url = FormatUrl(path);
		string queryString = FormatQueryString(query);
		
		if(Global.IsDebug) { 
			Debug.Log ("POST " + path +" querystring: " + queryString);	
		}
		
		// The query string becomes the POST body, encoded with code page 65001. Only POST requests
		// carry the X-Auth header.
		byte[] param = Encoding.GetEncoding(65001).GetBytes(queryString);
		Hashtable header = new Hashtable();
		header.Add("X-Auth", GameInformation._API_KEY);
		
		WWW www = new WWW(url, param,header);
		
		yield return www;

		if(www.error != null) { 
			_LastStatus = false;
			string[] statusLine = www.error.Split(' ');
			try {
				_LastStatusCode = int.Parse(statusLine[0]);
			} catch {
				_LastStatusCode = -1;
		    }
		} else {
			_ResultString = www.text;
			_ResultImage = www.texture;
			if(ResultJson.type != JSONObject.Type.NULL)
			{
				_LastMeta = new MetaData();
			    _ResultJson = new JSONObject(_ResultString);
			    _LastMeta.LoadFromJson(_ResultJson.GetField("meta"));
			    _LastStatusCode = 200;
				if(Global.IsDebug) Debug.Log (_ResultString);
			}
			else if(_ResultImage != null)
			{
				_LastMeta = new MetaData();
				_LastStatusCode = 200;
			}
			else
			{
				_LastStatus = false;
				_LastStatusCode = 503;
			}
		}
		www.Dispose();
	}

	/// <summary>
	/// Gives protocol + host + path + ".json". FormatUrlImage builds the same URL without the
	/// suffix.
	/// </summary>
	private static string FormatUrl(string path) {
		return ApiHostUrl + path + "." + DEFAUT_FORMAT;
	}

	private static string FormatUrlImage(string path) {
		return ApiHostUrl + path ;
	}

	/// <summary>
	/// リクエストパラメータをクエリストリングに変換
	/// </summary>
	/// <param name='query'>
	/// Query.
	/// </param>
	private static string FormatQueryString(Dictionary<string, object> query) {
		// Joins entries with "&" in the dictionary's enumeration order, escaping keys and values
		// with Uri.EscapeDataString. A list value repeats its key, so {ids: [1, 2], q: "a b"}
		// gives "ids=1&ids=2&q=a%20b". Values must be non-null, because ToString is called on each
		// one.
		string ret = string.Empty;
		foreach(KeyValuePair<string, object> e in query) {
			string strParam = string.Empty;
			if((e.Value is IList)) {
				IList list = (IList)e.Value;
				foreach(object o in list) {
					strParam += Uri.EscapeDataString(e.Key.ToString()) + "=" + Uri.EscapeDataString(o.ToString()) + "&";
				}
				if(strParam.Length > 2) {
					// Drops the trailing "&" left after the last list element.
					strParam = strParam.Substring(0, strParam.Length-1);
				}
			} else {
				strParam += Uri.EscapeDataString(e.Key.ToString()) + "=" + Uri.EscapeDataString(e.Value.ToString());
			}
			if(ret.Length > 0) { ret += "&"; }
			ret += strParam;
		}
		return ret;
	}
}
