/// <summary>
/// eNONE is 0, so a default value selects no bazaar voice.
/// </summary>
public enum EVoiceBazaarKind
{
	 eNONE,
	 eBAZAAR_IN,	//		バザール入る
	 eBAZAAR_OUT,	//		バザール出る
}
