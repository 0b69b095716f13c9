/*
 * Turns numeric error codes into localized messages. A code that isn't defined in the app or
 * system error enum falls back to Unknown, and the enum member's name serves as the localization
 * key.
 */
using System;

public class ErrorManager {
	
	public static string GetAppErrorMessage(int code) {
		bool enumDefined = Enum.IsDefined(typeof(AppErrorCode), code);
		if(!enumDefined) code = (int)AppErrorCode.Unknown;
		AppErrorCode errorCode = (AppErrorCode)code;
		
		return Localization.instance.Get(errorCode.ToString());
	}
	
	public static string GetSysErrorMessage(int code) {
		bool enumDefined = Enum.IsDefined(typeof(SysErrorCode), code);
		if(!enumDefined) code = (int)SysErrorCode.Unknown;
		SysErrorCode errorCode = (SysErrorCode)code;
		
		return Localization.instance.Get(errorCode.ToString());
	}
}
