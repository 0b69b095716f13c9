/// <summary>
/// Three speeds, numbered 0 to 2 from fast to slow.
/// </summary>
public enum SpeedMode
{
	FAST_SPEED,
	NORMAL_SPEED,
	SLOW_SPEED
}
