/// <summary>
/// Status codes of a failed request (APIManager.LastStatusCode); each name is the Localization key of its message.
/// </summary>
public enum SysErrorCode
{
	ConnectionFailed = -1,
	Unknown = 0,
	Unauthorized = 401,
	NotFound = 404,
	InternalServerError = 500,
	ServiceUnavailable = 503
}
