public enum EEquipmentType
{
	/// <summary>
	/// Here the order is not grouped by weapon kind, unlike EEquipType.
	/// </summary>
	eNONE,
	eSWORD,
	eHAMMER,
	eMACE,
	eROD,
	eBLADE,
	eSTAFF,
	eDUALSWORD,
	eBOW,
	eRANCE,
	eSPEAR,
	eRAPIER,
	eKNUKCLE,
	eGUN,
	eRIFLE,
	eHARP,
	eSHIELD,
	eHELM,
	eBODY,
	eACCESSORY,
	/// <summary>
	/// The count of the kinds, for tables with a slot for each (BattleEnemyParam's damage rates).
	/// </summary>
	eMAX
}
