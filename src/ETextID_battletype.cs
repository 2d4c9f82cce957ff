//---------------------------------------------
/// <summary>
/// バトルタイプ テキストID
/// </summary>
public enum ETextID_battletype
{
	/// <summary>
	/// Numbering starts at 1, so a default-initialized value of 0 matches no named member.
	/// </summary>
	eTYPE_1		=	1,
	eTYPE_2		=	2,
	eTYPE_3		=	3,
	eTYPE_4		=	4,
	eTYPE_5		=	5,
	eTYPE_6		=	6,
	eTYPE_7		=	7,
	eTYPE_8		=	8,
	eTYPE_9		=	9,
	eTYPE_10	=	10,
	eTYPE_11	=	11,
	eTYPE_12	=	12,
}
