/// <summary>
/// Assist patterns numbered 0 to 3, with eNONE as the zero default.
/// </summary>
public enum EBattleAssistPattern
{
	eNONE,
	eNORMAL,
	eNPC_ONLY,
	eNPC_ADD
}
