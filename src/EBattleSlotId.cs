/// <summary>
/// バトルのパーティ枠: eBASE is the first party member (the leader), whose leader ability applies.
/// </summary>
public enum EBattleSlotId
{
	eBASE,
}
