/// <summary>
/// Same two members as PopupType, OK = 0 and OK_CANCEL = 1, but a separate type.
/// </summary>
public enum PopupPersonType
{
	OK,
	OK_CANCEL
}
