/// <summary>
/// 補助キャラの枠 (AssistCandidateUserInfo.type): 1 is the friend slot and 3 the helper slot, as
/// AssistSelectItem shows them.
/// </summary>
public enum EAssistType
{
	eGUEST = 1,
	eNPC = 3,
}
