/// <summary>
/// Ranking open states; eOPEN is zero and so is the default, while eNONE is two.
/// </summary>
public enum ERankingOpenState
{
	eOPEN,
	eERROR,
	eNONE
}
