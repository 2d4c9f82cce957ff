/// <summary>
/// Battle AI kinds with explicit values: 0, then 200 through 203, then 205.
/// </summary>
public enum EBattleAIType
{
	eNORMAL = 0,
	eWARRIOR = 200,
	eBEARSERKER = 201,
	eKNIGHT = 202,
	ePRIEST = 203,
	eADVENTURER = 205
}
