public static class GameInformation
{
	/// <summary>
	/// Sent as the "X-Auth" header with every API request.
	/// </summary>
	public const string _API_KEY = "ginsaji2";
}
