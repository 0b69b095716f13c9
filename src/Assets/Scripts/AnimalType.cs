/// <summary>
/// Three animals, numbered 0 to 2: cow, pig, chicken.
/// </summary>
public enum AnimalType
{
	COW,
	PIG,
	CHICKEN
}
