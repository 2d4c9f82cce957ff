/// <summary>
/// Ranking close states; eAGGREGATE is zero and so is the default.
/// </summary>
public enum ERankingCloseState
{
	eAGGREGATE,
	eERROR,
	eDONE
}
