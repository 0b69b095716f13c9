/// <summary>
/// The button that closed a popup. OK is the default: a NO_HIDE popup's OK calls back without setting it.
/// </summary>
public enum ButtonClicked
{
	OK,
	CANCEL
}
