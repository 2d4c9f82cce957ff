using UnityEngine;

/// <summary>
/// ラインナップ管理クラス.
/// </summary>
public class GachaLineup : MonoBehaviour {
	/// <summary>
	/// カードの親オブジェクト.
	/// </summary>
	public GameObject m_goCardTarget;

	/// <summary>
	/// カード情報.
	/// </summary>
	public GachaCardInfo m_sCardInfo;

	/// <summary>
	/// カードインスタンス.
	/// </summary>
	private GameObject m_goCardInstance;

	/// <summary>
	/// 初期化.
	/// </summary>
	/// <param name="cn">装備のCN.</param>
	public void Init(int cn) {
		// Only one card is created per lineup item, so calling Init again does nothing.
		if (null != m_goCardInstance) {
			return;
		}
		Master.EquipInfo info = MasterData.Equip.Find (cn);
		GameObject go = Util.InstantiateInChildren (Resources.Load ("Graphics/00_card/card_prefabs/card_S"), m_goCardTarget.transform);
		m_goCardInstance = go;
		CardParam param = go.GetComponent<CardParam > ();
		// The card and the info panel are built from the same equip data.
		param.Init (info , 1);
		m_sCardInfo.Init (info);
	}
}
