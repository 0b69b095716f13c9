/// <summary>
/// The button that closed a popup. NONE, the default, is a popup closed by the Back key: neither OK nor Cancel.
/// </summary>
public enum ButtonClicked
{
	NONE,
	OK,
	CANCEL
}
