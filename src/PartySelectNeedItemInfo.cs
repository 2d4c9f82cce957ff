/*
 * Extends the user info launcher to show what the current quest costs. If the quest has a price
 * entry, it shows the required map item's icon, name and owned count. Otherwise it shows the AP
 * panel when the battle costs AP, and with neither it shows nothing.
 */
using UnityEngine;

public class PartySelectNeedItemInfo : Launcher_UserInfo
{
	public GameObject		m_goAP;
	public GameObject		m_goMap;
	public UITexture		m_sMapIcon;
	public UILabel			m_sMapName;
	public UILabel			m_sMapNum;

	public override void UpdateInfo()
	{
		base.UpdateInfo();
		m_goAP.SetActive( false );
		m_goMap.SetActive( false );

        Master.PriceInfo price = MasterData.Price.Find( QuestManager.Info.price_cn );
		if( price != null )
		{
            // Only the first item of the price entry is shown.
            Master.ItemInfo item = MasterData.Item.Find( price.item[0].cn );
            AttachAssetBundleTexture.Set(m_sMapIcon, GameStateManager.GetItemIconTexturePath(item), null, true);
			m_sMapNum.text = GameStateManager.Inventory.GetItemCount(item.cn).ToString();
			string sName = item.name;
			// A line break goes before the map suffix so long names wrap onto two lines.
			sName = sName.Replace( "の地図", "\r\nの地図" );
			sName = sName.Replace( "の隠し地図", "\r\nの隠し地図" );
			m_sMapName.text = sName;
			m_goMap.SetActive( true );
		}
		else if( 0 < QuestManager.Battle.ap )
		{
			m_goAP.SetActive( true );
		}
	}
}
