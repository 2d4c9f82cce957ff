/*
 * Shows a quest's type on a list icon. SetParam sets the icon and then activates the object.
 * SetIcon hides both icon widgets and clears the chapter label, then turns on either the atlas
 * sprite or, for character-related types, an asset-bundle texture chosen from the quest's type
 * value.
 */
using UnityEngine;


public class QuestIcon : MonoBehaviour
{
	public UISprite m_sTypeIcon;
	public UITexture m_sTypeIcon2;
	public UILabel m_sChapter;

	public void SetParam( Master.QuestList quest )
	{
		SetIcon( quest );
		gameObject.SetActive( true );
	}

	public void SetIcon( Master.QuestList m_sInfo )
	{

		// The stored type integer is cast straight to the enum, so values outside the named
		// members fall to the default branch and leave both icons hidden.
		QuestManager.EQuestType type = ( QuestManager.EQuestType )m_sInfo.type;
		// Everything is reset first so a reused icon keeps no label or widget from the previous
		// quest. Only main and side quests write a chapter, as chapter-section: chapter 3 section
		// 2 gives "3-2".
		m_sChapter.text = string.Empty;
		m_sTypeIcon.gameObject.SetActive( false );
		m_sTypeIcon2.gameObject.SetActive( false );
		switch( type )
		{
			case QuestManager.EQuestType.eMain:
				m_sTypeIcon.spriteName = "quest_type01_01";
				m_sChapter.text = m_sInfo.chapter + "-" + m_sInfo.section;
				m_sTypeIcon.gameObject.SetActive( true );
				break;
			case QuestManager.EQuestType.eSide:
				m_sTypeIcon.spriteName = "quest_type01_02";
				m_sChapter.text = m_sInfo.chapter + "-" + m_sInfo.section;
				m_sTypeIcon.gameObject.SetActive( true );
				break;
			case QuestManager.EQuestType.eChallenge:
				m_sTypeIcon.spriteName = "quest_type03_05";
				m_sTypeIcon.gameObject.SetActive( true );
				break;
			case QuestManager.EQuestType.eEvent:
			case QuestManager.EQuestType.eEventFree:
				m_sTypeIcon.spriteName = "quest_type01_03";
				m_sTypeIcon.gameObject.SetActive( true );
				break;
			case QuestManager.EQuestType.eSpecial:
				m_sTypeIcon.spriteName = "quest_type01_03";
				m_sTypeIcon.gameObject.SetActive( true );
				break;
			case QuestManager.EQuestType.eFree:
				m_sTypeIcon.spriteName = "quest_type03_01";
				m_sTypeIcon.gameObject.SetActive( true );
				break;
			case QuestManager.EQuestType.eItem:
				// eItem and eKizuna quests use the related character number padded to four digits,
				// so 12 becomes quest_type02_02_0012. The texture is cleared first so the old
				// image doesn't show while the bundle loads.
				int charaNo = MasterData.Chara.GetRelatedQuestChara( m_sInfo.cn );
				m_sTypeIcon.gameObject.SetActive( false );
				m_sTypeIcon2.gameObject.SetActive( true );
				m_sTypeIcon2.mainTexture = null;
				AttachAssetBundleTexture.Set( m_sTypeIcon2, "quest_icon/quest_type02_02_" + charaNo.ToString( "D4" ),null,true );
				break;
			case QuestManager.EQuestType.eKizuna:
				int charaID = MasterData.Chara.GetRelatedQuestChara( m_sInfo.cn );
				m_sTypeIcon.gameObject.SetActive( false );
				m_sTypeIcon2.gameObject.SetActive( true );
				m_sTypeIcon2.mainTexture = null;
				AttachAssetBundleTexture.Set( m_sTypeIcon2, "quest_icon/quest_type02_02_" + charaID.ToString( "D4" ), null, true );
				break;
			case QuestManager.EQuestType.eWeek:
			case QuestManager.EQuestType.eWeek_MON:
				// Weekday quests pick a sprite by weekday number, Monday 1 through Sunday 7,
				// padded to four digits, so Monday gives quest_type03_02_0001. The plain eWeek
				// type shares Monday's sprite.
				m_sTypeIcon.spriteName = "quest_type03_02_" + ( 1 ).ToString( "D4" );
				m_sTypeIcon.gameObject.SetActive( true );
				break;
			case QuestManager.EQuestType.eWeek_TUE:
				m_sTypeIcon.spriteName = "quest_type03_02_" + ( 2 ).ToString( "D4" );
				m_sTypeIcon.gameObject.SetActive( true );
				break;
			case QuestManager.EQuestType.eWeek_WED:
				m_sTypeIcon.spriteName = "quest_type03_02_" + ( 3 ).ToString( "D4" );
				m_sTypeIcon.gameObject.SetActive( true );
				break;
			case QuestManager.EQuestType.eWeek_THU:
				m_sTypeIcon.spriteName = "quest_type03_02_" + ( 4 ).ToString( "D4" );
				m_sTypeIcon.gameObject.SetActive( true );
				break;
			case QuestManager.EQuestType.eWeek_FRI:
				m_sTypeIcon.spriteName = "quest_type03_02_" + ( 5 ).ToString( "D4" );
				m_sTypeIcon.gameObject.SetActive( true );
				break;
			case QuestManager.EQuestType.eWeek_SAT:
				m_sTypeIcon.spriteName = "quest_type03_02_" + ( 6 ).ToString( "D4" );
				m_sTypeIcon.gameObject.SetActive( true );
				break;
			case QuestManager.EQuestType.eWeek_SUN:
				m_sTypeIcon.spriteName = "quest_type03_02_" + ( 7 ).ToString( "D4" );
				m_sTypeIcon.gameObject.SetActive( true );
				break;
			default:
				m_sTypeIcon.gameObject.SetActive( false );
				break;
		}
	}
}
