/// <summary>
/// The button that closed a popup. NONE (the default) = neither OK nor Cancel, e.g. closed by Back.
/// </summary>
public enum ButtonClicked
{
	NONE,
	OK,
	CANCEL
}
