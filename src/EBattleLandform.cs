/// <summary>
/// Battle landforms numbered 0 to 11; eNONE is zero and eDECK is eleven.
/// </summary>
public enum EBattleLandform
{
	eNONE,
	eGLASS,
	eSNOWFIELD,
	eFOREST,
	eMOUNTAIN,
	eDESERT,
	eCAVE,
	eSTONE_1,
	eSTONE_2,
	eVOLCANO,
	eICEBERG,
	eDECK
}
