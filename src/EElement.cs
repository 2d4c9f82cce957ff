/// <summary>
/// Elements numbered 0 to 5; eNUM, which is six, counts them with eNONE included.
/// </summary>
public enum EElement
{
	eNONE,
	eFIRE,
	eWATER,
	eEARTH,
	eLIGHT,
	eDARK,
	eNUM
}
