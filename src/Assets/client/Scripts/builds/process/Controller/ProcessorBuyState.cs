/// <summary>
/// Values are those kept in the saved boughtProcessor list (DataLogic.GetProcessorState).
/// </summary>
public enum ProcessorBuyState
{
	LOCK = -1,
	UNLOCK = 0,
	MAX = 4
}
