/// <summary>
/// 装備ビューア用のキャラモデル: the battle character model (parts, weapons, motions) as the local
/// equipment viewer (EquipViewerLocalManager) puts it together.
/// </summary>
public class CharaModelLocal : CharaModel
{
}
