/// <summary>
/// 共通アイコン：GameStateManager.GetCommonIconTexturePath の番号（種別 2 桁 + CN 4 桁、01 はアイテム）
/// </summary>
public static class CommonIcon
{
	public enum EType
	{
		Equip1 = 10401,	// 装備 ★1
		Equip2,			// 装備 ★2
		Equip3,			// 装備 ★3
		Equip4,			// 装備 ★4
		Equip5,			// 装備 ★5
		Chara,			// キャラ
	}
}
