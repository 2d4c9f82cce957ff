/*
 * On Start, spawns the small card prefab under the parent object and initializes its CardParam
 * from the equip master record for m_iCardID.
 */
using UnityEngine;

/// <summary>
/// カードを2D化したものを、表示させる
/// </summary>
public class CardAttachMini : MonoBehaviour
{
	public int m_iCardID;
	public GameObject m_goParent;


	public void	Start()
	{
		// m_goParent must be assigned before Start runs.
		GameObject card = Util.InstantiateInChildren(Resources.Load("Graphics/00_card/card_prefabs/card_S"), m_goParent.transform);
		CardParam param = card.GetComponent<CardParam>();
		param.Init(MasterData.Equip.Find (m_iCardID), 1);
	}
}
