/*
 * Shows one gacha entry's banner, keeps its price entry from the master data, and opens the
 * entry's URL when the lineup button is pressed.
 */
using System;
using UnityEngine;

[Serializable]
public class GachaBanner : MonoBehaviour {

	public UILabel m_sSale;
	public UITexture m_sBanner;
	public UIButton m_sLineup;

	public Master.GachaInfo m_sInfo;
	public Master.PriceInfo m_sPrice;

	
	public void Init( Master.GachaInfo info )
	{
		m_sInfo = info;
		m_sPrice = MasterData.Price.Find ( info.price_cn );
		AttachAssetBundleTexture.Set ( m_sBanner , info.icon_path );

	}

	public void OnLineup()
	{
		GameStateManager.OpenURL ( m_sInfo.url );
		return;
	}
}
