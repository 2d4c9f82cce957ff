/// <summary>
/// Notification types; eNOTIFICATION_HELP is explicitly zero and eNOTIFICATION_AP is one.
/// </summary>
public enum ENotificationType
{
	eNOTIFICATION_HELP = 0,
	eNOTIFICATION_AP
}
