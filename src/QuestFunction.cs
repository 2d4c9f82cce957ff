/*
 * Static helpers that turn quest master data into the lists the quest screens show. Lists taken
 * from a character, a location, a map area or diagram entries all pass through GetUnlockQuestList.
 * It filters by unlock state, by event or date availability through CheckEventEnable, and
 * optionally by clear state. A dictionary of quests by cn is rebuilt whenever the quest master
 * version changes, and further helpers decide NEW marks and badge counts.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System;

public class QuestFunction
{
	#region キャッシュ
	static string m_questMasterVer = string.Empty;
	static Dictionary<int,Master.QuestList> m_questDictionary = new Dictionary<int,Master.QuestList>();
	public static Dictionary<int,Master.QuestList> QuestDictionary
	{
		get {
			// The cache is rebuilt whenever the stored version string differs from the loaded
			// master's; null entries are skipped, and a later entry with the same cn replaces an
			// earlier one.
			if( m_questMasterVer != MasterData.Quest.ver )
			{
				InitQuestDictionary();
				m_questMasterVer = MasterData.Quest.ver;
			}
			
			return m_questDictionary;
		}
	}
	static void InitQuestDictionary()
	{
		m_questDictionary = new Dictionary<int, Master.QuestList>();
		foreach( Master.QuestList info in MasterData.Quest.list )
		{
			if( info == null ){ continue; }
			
			m_questDictionary[info.cn] = info;
		}
	}
	
	/// <summary>
	/// Returns null for a cn the cache does not hold.
	/// </summary>
	public static Master.QuestList FindQuest( int cn ){
		if( QuestDictionary.ContainsKey( cn ) ){
			return QuestDictionary[cn];
		}else{
			return null;
		}
	}
	#endregion
	
	static bool CheckQuestDate(Master.QuestList quest)
	{
		if( quest == null ) return false;
		// A quest with neither date is always open. A missing open date counts as the earliest
		// time and a missing close date as the latest. Both bounds are exclusive, so a quest is
		// closed at exactly its open or close time.
		if( quest.open_date == null && quest.close_date == null ) return true;
		
		DateTime open  = quest.open_date != null ? DateTime.Parse(quest.open_date) : DateTime.MinValue;
		DateTime close = quest.close_date != null ? DateTime.Parse(quest.close_date) : DateTime.MaxValue;
		DateTime now = GameStateManager.GetServerNow();
		return ( open < now && now < close );
	}
	
	public static bool IsEventQuest( QuestManager.EQuestType type )
	{
		switch(type)
		{
			case QuestManager.EQuestType.eEvent:
			case QuestManager.EQuestType.eEventFree:
			case QuestManager.EQuestType.eWeek:
			case QuestManager.EQuestType.eWeek_MON:
			case QuestManager.EQuestType.eWeek_TUE:
			case QuestManager.EQuestType.eWeek_WED:
			case QuestManager.EQuestType.eWeek_THU:
			case QuestManager.EQuestType.eWeek_FRI:
			case QuestManager.EQuestType.eWeek_SAT:
			case QuestManager.EQuestType.eWeek_SUN:
				return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// Event-type quests need a non-null entry in eventList; other quests are open by their own
	/// dates, or by a non-null event entry even when their dates are closed.
	/// </summary>
	public static bool CheckEventEnable(Master.QuestList quest , Dictionary<int,ResponseEvent.EventPeriod> eventList )
	{
		if( quest == null ) return false;
		if( IsEventQuest((QuestManager.EQuestType)quest.type) )
		{
			if( eventList == null ) return false; 
			if( !eventList.ContainsKey(quest.cn)) return false;
		}else{
			bool open = CheckQuestDate(quest);
			if( eventList == null ) return open;
			if( !eventList.ContainsKey( quest.cn ) ) return open;
			return open || (eventList[quest.cn] != null);
		}
		
		return (eventList[quest.cn] != null); 
	}
	
	public static Dictionary<int,ResponseEvent.EventPeriod> GetEventQuest()
	{
		// Both event getters return an empty dictionary instead of null when no event data is
		// loaded.
		if( GameStateManager.EventData == null ) { return new Dictionary<int, ResponseEvent.EventPeriod>();}
		Dictionary<int,ResponseEvent.EventPeriod> eventList = GameStateManager.EventData.GetEventQuest( GameStateManager.GetServerNow() );
		return eventList;
	}
	
	public static Dictionary<int,ResponseEvent.EventPeriod> GetEnableEventQuest()
	{
		if( GameStateManager.EventData == null ) { return new Dictionary<int, ResponseEvent.EventPeriod>();}
		Dictionary<int,ResponseEvent.EventPeriod> eventList = GameStateManager.EventData.GetEnableEventQuest(GameStateManager.GetServerNow());
		
		return eventList;
	}
	/*
	 * 
	 * NEWマークを付けるかチェック
	 */
	public static bool CheckNewQuest( Master.QuestList[] questList )
	{
		// Returns true at the first quest with no progress record or an empty scenario array.
		// Otherwise progress starts at 1, counts cleared scenarios in order up to the first
		// uncleared one, and is clamped to the master count. For example, 3 recorded scenarios all
		// cleared give 4, which stays 4 with 5 master scenarios and exceeds 3, so the quest is
		// NEW. A cleared quest takes the recorded count and is never marked.
		foreach(Master.QuestList quest in questList )
		{
			QuestInfo info = GameStateManager.Quest.Find( quest.cn );
			if( info != null && 0 < info.scenario.Length )
			{
				int prog_scenario = 1;
				if( 0 < info.clear ){
					prog_scenario = info.scenario.Length;
				}else{
					for( int i = 0 ; i < info.scenario.Length ; i++ )
					{
						if( 0 < info.scenario[i].clear ){
							prog_scenario++;
						}else{
							break;
						}
					}
				}
				if( 0 < prog_scenario )
				{
					prog_scenario = Mathf.Clamp(prog_scenario,1,quest.scenario.Length);
				}
				Debug.Log( info.scenario.Length + " -> " + prog_scenario );
				if( prog_scenario > info.scenario.Length )
				return true;
			}else{
				return true;
			}
		}
		return false;
	}
	
	//========================================
	//自動受取バッジに加算するか.
	public static int CountBadge( Master.QuestList[] questList )
	{
		// Only eFree and eRoot quests add to the badge.
		int count = 0;
		foreach(Master.QuestList quest in questList )
		{
			if( IsCountBadge( (QuestManager.EQuestType)quest.type ) )
			{
				++count;
			}
		}
		return count;
	}
	
	public static bool IsCountBadge( QuestManager.EQuestType type )
	{
		switch(type)
		{
			case QuestManager.EQuestType.eFree:
			case QuestManager.EQuestType.eRoot:
				return true;
		}
		
		return false;
	}
	
	/*
	* 
	* キャラクターの好感度に見合ったクエストのリストを取得
	*/
	public static Master.QuestList[] GetCharacterQuest(int charaId, bool isPlayable = true)
	{
		// An unknown character gives an empty array.
		Master.CharaInfo chara = MasterData.Chara.Find(charaId);
		if(null == chara)
		{
			return new Master.QuestList[0];
		}
		return GetUnlockQuestList(chara.quest, isPlayable );
	}

	/*
	 * 図鑑の開放クエストを取得する
	 */
	public static Master.QuestList[] GetDiagramQuset(bool isPlayable = true)
	{
		List<Master.QuestList> ret = new List<Master.QuestList>();
		
		foreach (Master.CorrelationChara chara in MasterData.Chara.correlation.chara)
		{
			// Only characters with at least one unlocked level entry contribute, and their lists
			// are appended in order, so a quest shared by two characters appears twice.
			if(0 >= chara.level.Where( x => {return UnlockManager.IsUnlock(x.unlock_cn);}).Count() ) continue;
			ret.AddRange(GetCharacterQuest(chara.cn, isPlayable ));
		}
		return ret.ToArray();
	}
	
	// 地域マップから1つのエリアで「一度なら遊べる」クエストのリストを取得する
	public static Master.QuestList[] GetLocationPlayableQuest(int locationCn, bool isPlayable = true)
	{
		var result = new List<Master.QuestList>();
		WorldDictionary.Location location = WorldDictionary.FindLocation(locationCn);
		if(null == location)
		{
			return result.ToArray();
		}
		return GetUnlockQuestList(location.info.quest, isPlayable );
	}
	
	// 地域マップから1つのマップで「一度なら遊べる」クエストのリストを取得する
	public static Master.QuestList[] GetAreaPlayableQuest(int areaCn, bool isPlayable = true)
	{
		// Locations whose visibility unlock is not met add no quests; an area left with none
		// returns an empty array, otherwise GetUnlockQuestList runs with its default flags.
		WorldDictionary.Area area = WorldDictionary.FindArea(areaCn);
		if(null == area)
		{
			return new Master.QuestList[0];
		}
		
		List<CatalogNo> questList = new List<CatalogNo>();
		for(int i = 0; i < area.info.location.Length; ++i)
		{
			if(!UnlockManager.IsUnlock(area.info.location[i].GetVissibleUnlockCn()))
				continue;
			
			if(null != area.info.location[i].quest)
			{
				questList.AddRange(area.info.location[i].quest);
			}
		}
		
		if(0 >= questList.Count)
		{
			return new Master.QuestList[0];
		}
		return GetUnlockQuestList(questList.ToArray());
	}
	
	// 特定QuestList[]で「一度なら遊べる」クエストのリストを取得する
	public static Master.QuestList[] GetUnlockQuestList(CatalogNo[] list, bool isPlayable = true, bool inVissible = true ){
		List<Master.QuestList> result = new List<Master.QuestList>();
		
		Dictionary<int,ResponseEvent.EventPeriod> eventQuest = GetEventQuest();
		if( null == list )	return result.ToArray();
		foreach( CatalogNo quest in list )
		{
			Master.QuestList info = MasterData.Quest.Find( quest.cn );
			// A locked quest is skipped unless inVissible is set and its visible_unlock_cn is zero
			// or above and unlocked, or the debug ignore state is on. An unknown cn passes this
			// check but is dropped by CheckEventEnable, which returns false for null.
			if( info != null 
			    && !UnlockManager.IsUnlock(info.unlock_cn )
			    && (!inVissible || (0 > info.visible_unlock_cn || !UnlockManager.IsUnlock(info.visible_unlock_cn)) )
			    && !DebugSatatus.GetState( DebugSatatus.EType.eIGNORE_QUEST_ERR ) )
			{
				continue;
			}
			if( !CheckEventEnable( info , eventQuest ) )
			{
				continue;
			}
			// isPlayable removes played (cleared) quests; tutorials are never removed.
			if( isPlayable && IsPlayedQuest( info ) ) 
			{
				continue;
			}
			result.Add(info);
		}
		
		return result.ToArray();
	}
	
	public static bool IsPlayedQuest( Master.QuestList info )
	{
		// A null quest counts as played, so it is filtered out.
		if( info == null ) { return true; }
		if( info.type == (int)QuestManager.EQuestType.eTutorial ){
			// チュートリアルはOFF
			return false;
		}
		
		return IsClearQuest(info);
	}

	public static bool IsClearQuest( Master.QuestList info )
	{
		// Cleared means a progress record exists with clear above zero.
		QuestInfo quest = GameStateManager.Quest.Find( info.cn );
		return ( quest != null && 0 < quest.clear );
	}
}
