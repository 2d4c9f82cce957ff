/// <summary>
/// Element priorities; eNUM, which is two, counts eMAIN and eSUB.
/// </summary>
public enum EElementPriority
{
	eMAIN,
	eSUB,
	eNUM
}
