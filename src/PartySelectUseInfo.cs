/*
 * Shows what starting the current quest costs when the view starts: the required map item and its
 * count when the quest has a price entry, otherwise the AP amount when it is above zero.
 */
using UnityEngine;

public class PartySelectUseInfo : MonoBehaviour {
	
	//--------------------------------------------------
	// public

	public GameObject		m_goAP;
	public GameObject		m_goMap;
	public UILabel			m_sAP;
	public UILabel			m_sMap;
	public UITexture		m_sMapIcon;
	
	//-------------------------------------------------------------------
	/* 初期化 */
	//-------------------------------------------------------------------
	void Start () {
		if(null == QuestManager.Info) return ;
		// Only the first price item is shown; with no price entry and zero AP neither object is
		// changed.
		Master.PriceInfo priceInfo = MasterData.Price.Find( QuestManager.Info.price_cn );
		if( priceInfo != null ){
			//エリアマップ消費.
			Master.ItemInfo itemInfo = MasterData.Item.Find( priceInfo.item[0].cn );
			
			AttachAssetBundleTexture.Set( m_sMapIcon , GameStateManager.GetItemIconTexturePath(itemInfo),null , true);
			m_sMap.text = "×" + priceInfo.item[0].count.ToString();
			m_goMap.SetActive( true );
			m_goAP.SetActive( false );
		}else if(0 < QuestManager.Battle.ap) {
			//AP消費.
			m_sAP.text = QuestManager.Battle.ap.ToString();
			m_goAP.SetActive( true );
			m_goMap.SetActive( false );
		}
	}

}
