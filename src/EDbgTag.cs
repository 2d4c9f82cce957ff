/// <summary>
/// Debug tags numbered 0 to 5; eEnumMax, which is six, equals the tag count.
/// </summary>
public enum EDbgTag
{
	eCommon,
	eSystem,
	eGame,
	eNetwork,
	eUI,
	eSound,
	eEnumMax
}
