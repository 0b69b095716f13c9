/// <summary>
/// Error codes the API server answers in meta.code (0 = success); each name is the Localization key of its message.
/// </summary>
public enum AppErrorCode
{
	Unknown = 0,
	UnknownUserToken = 101,
	UnknownWord = 102,
	KeywordAlreadyUsed = 103,
	SerialCodeAlreadyUsed = 105,
	UnknownInvitationCode = 201,
	OwnInvitationCode = 202,
	InvitationAlreadyUsed = 203,
	InvitationCodeFull = 204
}
