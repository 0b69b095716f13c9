// Direction the tutorial's guide arrow points to.
public enum ArrowDirection
{
	/// <summary>
	/// UP is 0, so an unset ArrowDirection field means UP.
	/// </summary>
	UP,
	DOWN
}
