// Direction of a page drag: LEFT brings the next page, RIGHT the previous one.
public enum SIDE
{
	/// <summary>
	/// LEFT is 0, so an unset SIDE field means LEFT.
	/// </summary>
	LEFT,
	RIGHT
}
