/// <summary>
/// Voice categories eBATTLE, eADV and eMENU, valued 0, 1 and 2.
/// </summary>
public enum EVoiceType
{
	eBATTLE,
	eADV,
	eMENU,
}
