/// <summary>
/// Compatibility levels numbered 0 to 3; eSTRONG is zero and so is the default.
/// </summary>
public enum EElementCompatible
{
	eSTRONG,
	eNORMAL,
	eWEAK,
	eWEAKEST
}
