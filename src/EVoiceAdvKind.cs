/// <summary>
/// Values are implicit; eNUM counts the entries before it, 17 including eNONE, and stays correct
/// only while it remains last.
/// </summary>
public enum EVoiceAdvKind
{
	eNONE,
	eJOIN,				//	加入(親愛度)
	eGREETING_DAYTIME,	//	挨拶(親愛度)
	eGREETING_DAYTIME_F,	//	挨拶(親愛度)(女主)
	eGREETING_NIGHT,		//	おやすみ(親愛度)
	eGREETING_NIGHT_F,	//	おやすみ(親愛度)(女主)
	eFAREWELL,				//	別れ(親愛度)
	eFAREWELL_F,			//	別れ(親愛度)(女主)
	eATTACK_1,				//	・攻撃(タスク)1
	eATTACK_2,				//	・攻撃(タスク)2
	eDAMAGE_1,				//	・被ダメージ(タスク)1
	eDAMAGE_2,				//	・被ダメージ(タスク)2
	eENEMY,					//	・敵発見(タスク)
	eTHANKS,				//	ありがとう(タスク)
	eUNIQUE_1,				//	特殊１(親愛度)
	eUNIQUE_2,				//	特殊２(親愛度)
	eUNIQUE_3,				//	特殊３(親愛度)
	eNUM
}
