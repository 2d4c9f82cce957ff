/*
 * Defines three row kinds for a drill-down scenario menu. Category rows choose main or side
 * stories, chapter rows choose a chapter, and episode rows load a quest's scenario. Each Init
 * stores the value that OnNext later passes to the manager found by the base class.
 */
using UnityEngine;

public class ScenarioCategoryListItem : ScenarioListItem
{
	private QuestManager.EQuestType m_eCategory;

	public override void
	OnNext()
	{
		// eMain goes to eMAIN and eSide to eSUB. Any other category does nothing.
		switch( m_eCategory )
		{
		case QuestManager.EQuestType.eMain:	m_sManager.Next( ScenarioListManager.ECategory.eMAIN );	break;
		case QuestManager.EQuestType.eSide:	m_sManager.Next( ScenarioListManager.ECategory.eSUB );	break;
		}
	}

	public virtual void
	Init( QuestManager.EQuestType category)
	{
		m_eCategory = category;
		SetQuestRibbon( category );
		string	text = string.Empty;
		switch( m_eCategory )
		{
		case QuestManager.EQuestType.eMain:	text = @"メインストーリー";	break;
		case QuestManager.EQuestType.eSide:	text = @"サブストーリー";	break;
		}

		m_sTitle.text = text;
	}
}

public class ScenarioChapterListItem : ScenarioListItem
{
	private int m_iChapter;

	public override void
	OnNext()
	{
		// Chapter is set on the manager type before Next, so the value is already in place when
		// the list advances.
		ScenarioListManager.Chapter = m_iChapter;
		m_sManager.Next( ScenarioListManager.ECategory.eMAIN_SCENARIO );
	}

	public virtual void
	Init( int chapter)
	{
		m_iChapter = chapter;
		// For example, chapter 2 gives "第2章".
		m_sTitle.text = @"第" + m_iChapter + @"章";
	}
}

public class ScenarioEpisodeListItem : ScenarioListItem
{
	public UILabel	m_sNo;
	public UISprite	m_sGoto;
	private Master.QuestList m_sQuest;

	public override void
	OnNext()
	{
		m_sManager.LoadScenario( m_sQuest );
	}

	public virtual void
	Init( Master.QuestList quest, bool clear=false )
	{
		// The quest's numeric type is cast to EQuestType to pick the ribbon.
		SetQuestRibbon( (QuestManager.EQuestType)quest.type );
		
		m_sQuest	= quest;
		m_sNo.text	= @"第" + m_sQuest.section + @"話";
		m_sTitle.text = m_sQuest.name;

		m_sGoto.gameObject.SetActive( clear );
		// An uncleared episode hides the goto sprite, masks its title and disables the row's
		// UIButton, so it cannot be pressed.
		if( clear == false )
		{
			m_sTitle.text = @"？？？";
			var button = this.gameObject.GetComponent<UIButton>();
			button.isEnabled = false;
		}
	}
}
