/// <summary>
/// SSPopup.ShowPopup(message) passes OK (0) to PopupData; OK_CANCEL is 1.
/// </summary>
public enum PopupType
{
	OK,
	OK_CANCEL
}
