/*
 * Row for one side-story area. Init keeps the area and shows the start quest's episode name;
 * OnNext sets ScenarioListManager.Area and opens that area's chapter page.
 */
using UnityEngine;

public class ScenarioSideListItem : ScenarioListItem 
{
	/// <summary>
	/// 対象エリア情報.
	/// </summary>
	private Master.AreaInfo		m_sArea;

	public override void OnNext ()
	{
		ScenarioListManager.Area = m_sArea;
		m_sManager.Next( ScenarioListManager.ECategory.eSUB_CHAPTER );
	}

	public virtual void Init( Master.AreaInfo area, Master.QuestList start ) 
	{
		SetQuestRibbon( QuestManager.EQuestType.eSide );
		m_sArea		= area;
		m_sTitle.text = start.episode_name;
	}
}
