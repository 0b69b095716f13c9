/*
 * Writes tagged debug log lines, but only when DEBUG is true.
 */
using UnityEngine;

public class Yakyuu {
	public const string TAG  = "Yakyuu";
	public const bool   DEBUG = false;
	
	public static void Log(string message) {
		if(false == Yakyuu.DEBUG)
			return;
		Debug.Log (string.Format ("[{0}]:{1}", Yakyuu.TAG, message));
	}
}
