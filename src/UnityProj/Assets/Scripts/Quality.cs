public enum Quality
{
	Low,
	High
}
