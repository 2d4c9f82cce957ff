/// <summary>
/// Wave kinds, valued eNONE 0, eNORMAL 1 and eBOSS 2.
/// </summary>
public enum EWaveType
{
	eNONE,
	eNORMAL,
	eBOSS
}
