/*
 * Row for one side-story chapter titled 第N章. OnNext stores the chapter in
 * ScenarioListManager.Chapter and opens that chapter's episode page.
 */
using UnityEngine;

public class ScenarioSubChapterListItem : ScenarioListItem 
{
	private int		m_iChapter;

	public override void OnNext ()
	{
		ScenarioListManager.Chapter = m_iChapter;
		m_sManager.Next( ScenarioListManager.ECategory.eSUB_SCENARIO );
	}

	public virtual void Init( int chapter )
	{
		m_iChapter		= chapter;
		
		m_sTitle.text	= "第"+ m_iChapter.ToString() +"章";

		SetQuestRibbon( QuestManager.EQuestType.eSide );
	}
}
