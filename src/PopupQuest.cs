/*
 * Builds the popup for one map location. Create loads and instantiates the prefab, then SetParam
 * adds a quest icon for each playable quest, lists the key items still needed to unlock the
 * location, and sets the title.
 */
using UnityEngine;

public class PopupQuest : PopupManager {

	public UIGrid m_GridIcons;
	public UILabel	m_textUnlock;
	public QuestIcon m_prefabIcon;
	public UISprite m_spriteLock;

	public static PopupQuest Create( int locationCn , bool bOpenName )
	{
		GameObject prefab = UnityEngine.Object.Instantiate( Resources.Load("UI/Common/PopupQuest") ) as GameObject;
		PopupQuest popup = prefab.GetComponent<PopupQuest>();
		popup.SetParam( locationCn ,bOpenName );
		return popup; 
	}
	
	public void SetParam( int locationCn , bool bOpenName )
	{
		// An unknown location returns before anything is filled.
		WorldDictionary.Location info = WorldDictionary.FindLocation( locationCn );
		if( info == null ){ return ; }
		
		Master.QuestList[] list = QuestFunction.GetLocationPlayableQuest( locationCn , true ); 
		foreach( Master.QuestList quest in list )
		{
			QuestIcon icon = NGUITools.AddChild(m_GridIcons.gameObject , m_prefabIcon.gameObject ).GetComponent<QuestIcon>();
			icon.SetParam(quest);
		}
		m_GridIcons.enabled = true;
		
		string unlockStr = string.Empty;
		if( !UnlockManager.IsUnlock( info.info.unlock_cn ) )
		{
			Master.ItemInfo[] keyItemList =  UnlockManager.GetUnlockKeyItems( info.info.unlock_cn );
			foreach( Master.ItemInfo key in keyItemList )
			{
				// Key names are wrapped in 「」 and joined by と, so keys A and B give 「A」と「B」が必要 and
				// show the lock sprite; an unlocked location, or one with no key items, gets empty
				// text and no lock.
				if( unlockStr.CompareTo(string.Empty) != 0 )
				{
					unlockStr +=  "と";
				}
				unlockStr += string.Format("「{0}」", key.name );
			}
		}
		
		if( unlockStr.CompareTo(string.Empty) != 0 )
		{
			m_textUnlock.text = string.Format("{0}が必要", unlockStr);
			m_spriteLock.gameObject.SetActive(true);
		}else{
			m_textUnlock.text = string.Empty;
			m_spriteLock.gameObject.SetActive(false);
		}
		
		// m_sContent comes from PopupManager; the location name is replaced by ？？？ unless
		// bOpenName is set.
		m_sContent.text = bOpenName ? info.info.name : "？？？";
	}
}
