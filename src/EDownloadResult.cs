/// <summary>
/// Download results; eSUCCESS is zero and so is the default, while eNONE is five.
/// </summary>
public enum EDownloadResult
{
	eSUCCESS,
	eNOTFOUND,
	eFAILED,
	eVERSION_ERROR,
	eCANCEL,
	eNONE
}
