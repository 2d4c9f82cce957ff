/*
 * Quest title card that fills kind, episode and title labels and a background tint from the
 * current quest, falling back to quest 1 when none is set. It then shows itself and plays a sound
 * effect. DispStart uses the chapter name as the title for main and side quests; DispStartResult
 * uses the quest name for every type and plays the clear sound. IsBlingin turns true only through
 * Blingin, and DispEnd just hides the object.
 */
using UnityEngine;

public class QuestStart : MonoBehaviour 
{

	//種別
	//出合	…	ヘッダー色=黄
	//メイン	…		赤
	//サイド	…		青
	//特別編	…	黄
	//イベント	…	黄
	public UILabel m_sKind;
	//章番号
	public UILabel m_sEpisode;
	//タイトル
	public UILabel m_sTitle;
	//背景
	public UITexture m_sBG;

	//演出中
	//即抜けないよう、待機状態を持つ
	private bool m_bBlingin = false;
	public bool IsBlingin{ get{ return m_bBlingin; } }

	//演出開始
	public void DispStart()
	{
		//モードにより、表示を切り替える
		Master.QuestList info = QuestManager.Info;
		if(null == info){ info = MasterData.Quest.Find(1); }
		// An unknown type leaves the labels as they were, but the card is still shown.
		switch( (QuestManager.EQuestType)info.type )
		{
		case QuestManager.EQuestType.eMain:
			{
				m_sKind.text = info.episode_name;
				m_sEpisode.text = "第" + info.chapter + "章";
				m_sEpisode.text += "　第" + info.section + "話";
				m_sTitle.text = info.chapter_name;
				// Main is reddish and side is blue, while kizuna, item, special and event share
				// the same yellow.
				m_sBG.color = new Color( 1.0f, 0.545098066f,0.513725519f );
			}
			break;
		case QuestManager.EQuestType.eSide:
			{
				m_sKind.text = info.episode_name;
				m_sEpisode.text = "第" + info.chapter + "章";
				m_sEpisode.text += "　第" + info.section + "話";
				m_sTitle.text = info.chapter_name;
				m_sBG.color = new Color( 0.368627459f,0.580392241f,1.0f );

			}
			break;
		case QuestManager.EQuestType.eKizuna:
			{
				m_sKind.text = info.episode_name;
				m_sEpisode.text = "第" + info.section + "話";
				m_sTitle.text = info.name;
				m_sBG.color = new Color( 1.0f, 0.8509804f, 0.368627459f );
			}
			break;
		case QuestManager.EQuestType.eItem:
			{
				m_sKind.text = info.episode_name;
				// Item quests clear the episode label so that no text from an earlier display
				// remains.
				m_sEpisode.text = string.Empty;
				m_sTitle.text = info.name;
				m_sBG.color = new Color( 1.0f, 0.8509804f, 0.368627459f );
			}
			break;
		case QuestManager.EQuestType.eSpecial:
		case QuestManager.EQuestType.eEvent:
			{
				m_sKind.text = info.episode_name;
				// Special and event quests show the free section_name text instead of numbers.
				m_sEpisode.text = info.section_name;
				m_sTitle.text = info.name;
				m_sBG.color = new Color( 1.0f, 0.8509804f, 0.368627459f );
			}
			break;
		default:break;
		}

		//有効化
		gameObject.SetActive(true);

		Sound_Manager.SE.PlaySE(ESEMenuKind.eQUEST_TITLE,false);
	}
    //演出開始
	public void DispStartResult()
    {
		Master.QuestList info = QuestManager.Info;
		if(null == info)
		{
			info = MasterData.Quest.Find(1);  
		}
		// Mirrors the switch in DispStart except for the title field of main and side quests; the
		// two switches are kept separately.
		switch((QuestManager.EQuestType)info.type)
		{
		case QuestManager.EQuestType.eMain :
		{
			m_sKind.text = info.episode_name;
			m_sEpisode.text = "第" + info.chapter + "章";
			m_sEpisode.text += "　第" + info.section + "話";
			m_sTitle.text = info.name;
			m_sBG.color = new Color( 1.0f, 0.545098066f, 0.513725519f );
		}
		break;
		case QuestManager.EQuestType.eSide:
		{
			m_sKind.text = info.episode_name;
			m_sEpisode.text = "第" + info.chapter + "章";
			m_sEpisode.text += "　第" + info.section + "話";
			m_sTitle.text = info.name;
			m_sBG.color = new Color( 0.368627459f, 0.580392241f, 1.0f );
		}
		break;
		case QuestManager.EQuestType.eKizuna:
		{
			m_sKind.text = info.episode_name;
			m_sEpisode.text = "第" + info.section + "話";
			m_sTitle.text = info.name;
			m_sBG.color = new Color( 1.0f, 0.850980401f, 0.368627459f );
		}
		break;
		case QuestManager.EQuestType.eItem:
		{
			m_sKind.text = info.episode_name;
			m_sEpisode.text = string.Empty;
			m_sTitle.text = info.name;
			m_sBG.color = new Color( 1.0f, 0.850980401f, 0.368627459f );
		}
		break;
		case QuestManager.EQuestType.eSpecial:
		case QuestManager.EQuestType.eEvent:
		{
			m_sKind.text = info.episode_name;
			m_sEpisode.text = info.section_name;
			m_sTitle.text = info.name;
			m_sBG.color = new Color( 1.0f, 0.850980401f, 0.368627459f );
		}
		break;
		default:break;
		}

		//有効化
		gameObject.SetActive(true);
		Sound_Manager.SE.PlaySE(ESEMenuKind.eQUEST_CLEAR,false);
	}

	private void Blingin()
	{
		m_bBlingin = true;
	}
    //演出終了
	public void DispEnd()
    {
		//シーン(ADVマネージャがnullになるので、もう呼べない)

		//停止して非表示
		gameObject.SetActive(false);
	}
}
