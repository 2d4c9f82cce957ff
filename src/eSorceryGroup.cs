//---------------------------------------------
/// <summary>
/// 魔術属性
/// </summary>
public enum ESorceryGroup
{
	/// <summary>
	/// eNONE is 0 for units with no sorcery group.
	/// </summary>
	eNONE = 0,
	eDONATIA,
	eKORAN,
}
