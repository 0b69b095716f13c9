// Receives the screen taps of the baseball game (YakyuuController).
public interface ITouchListener
{
	/// <summary>
	/// Takes no arguments, so listeners get no tap position.
	/// </summary>
	void OnTouch();
}
