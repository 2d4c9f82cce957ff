/*
 * Base class for scenario list rows: it holds the ribbon and title widgets, finds the
 * ScenarioListManager in Awake, and leaves OnNext and Init for subclasses to override.
 */
using UnityEngine;

public class ScenarioListItem : MonoBehaviour 
{
	public UISprite		m_sRibbon;		// リボン	
	public UILabel		m_sTitle;		// タイトル

	protected ScenarioListManager	m_sManager;

	/// <summary>
	/// Quest types other than main and side leave the ribbon sprite as it was.
	/// </summary>
	protected void SetQuestRibbon( QuestManager.EQuestType questType ) {
		switch ( questType ){
		case QuestManager.EQuestType.eMain:
			m_sRibbon.spriteName = "quest_type01"; // メインシナリオ
			break;
		case QuestManager.EQuestType.eSide:
			m_sRibbon.spriteName = "quest_type02"; // おまけシナリオ
			break;
		}
	}
	
	void Awake () {
		// Subclasses call this manager from OnNext.
		m_sManager = FindObjectOfType<ScenarioListManager>();
	}

	// ボタン等により、次へ行くとき
	public virtual void OnNext()
	{
		
	}

	public virtual void Init()
	{
		// Shows a random integer from 0 to 9, because Random.Range with int bounds excludes the
		// upper bound.
		m_sTitle.text = Random.Range(0, 10).ToString();
	}

	public virtual void Init(string title)
	{
		m_sTitle.text = title;
	}

}
