/// <summary>
/// Four kinds of web view, numbered 0 to 3 in declaration order.
/// </summary>
public enum WebViewType
{
	NEWS,
	KEYWORD,
	SERIAL_CODE,
	HELP
}
