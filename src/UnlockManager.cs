/*
 * Checks unlock conditions from master data against the current game state and builds the
 * player-facing texts about them. Each condition carries an operand. AND entries must each pass,
 * while the OR entries of one category are folded into a shared EOrResult by CheckUnlockState, and
 * IsUnlock then combines the categories using the UnlockInfo's own op. The Find methods scan
 * MasterData.Unlock.list for unlocks that one event newly satisfies, such as a quest clear, an
 * item or equip gain, a level or affection change, or a mission. OtherOrCheck and a
 * category-excluded IsUnlock call drop unlocks that something else had already met. Message
 * builders turn the resulting unlock ids into popup strings, and an ignore list passed by ref
 * through one batch keeps an unlock from being reported twice.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Every member is static and the class keeps no state of its own; each call reads MasterData and
/// GameStateManager afresh.
/// </summary>
public class UnlockManager
{
	/// <summary>
	/// アンロック条件メッセージを取得.
	/// </summary>
	/// <returns>The locatio message.</returns>
	/// <param name="master">Master.</param>
	/// <param name="ignore">Ignore.</param>
	public static List<PopupUnlock.TextInfo>  GetUnlockConditionMessage(Master.UnlockInfo master, Master.UnlockInfo ignore = null)
	{
		// msg collects the finished rows, while tmp holds one category at a time so that the OR
		// fix-up in AllOrClearSet touches only that category before its rows are appended.
		List<PopupUnlock.TextInfo> msg = new List<PopupUnlock.TextInfo>();
		List<PopupUnlock.TextInfo> tmp = new List<PopupUnlock.TextInfo>();

		bool clear = false;
		// clear and completed are only the false and true values written into each row's clear
		// flag.
		bool completed = true;	//クリアしました

		bool chk = false; 

		if( master.quest != null )
		{
			tmp.Clear();

			//どれかクリアしている
			var orResult = EOrResult.eNONE;
			foreach( var quest in master.quest )
			{
				//無視するか
				if( ignore != null && ignore.quest != null && ignore.quest.Any( x => x.cn == quest.cn && x.op == quest.op) )
				{
					continue;
				}

				// Each row starts as completed and drops to clear (false) only when the check
				// fails. OR rows never fail here, because CheckUnlockState returns true for them,
				// so they stay completed until the group fix-up below.
				chk = completed;

				if( CheckUnlockStateQuest( quest, ref orResult ) == false )
				{
					chk = clear;
				}

				Master.QuestList data = MasterData.Quest.Find( quest.cn );

				tmp.Add( new PopupUnlock.TextInfo( string.Format( "シナリオ「{0}」をクリア", data.name ), quest.op, chk ) );
			}

			//orの場合は全部falseだったらアンロック対象表示
			if( orResult == EOrResult.eFALSE )
			{
				// orResult ends as eFALSE only if no OR entry passed, because once it is eTRUE the
				// later OR checks return early. Example: A fails, B passes and C is never
				// evaluated, which gives eTRUE, so all three OR rows stay completed. If every OR
				// entry fails, all OR rows are reset to not clear.
				AllOrClearSet( tmp, clear );
			}

			msg.AddRange( tmp );
		}

		if( master.equip != null )
		{
			tmp.Clear();

			//どれかクリアしている
			var orResult = EOrResult.eNONE;
			foreach( var equip in master.equip )
			{
				//無視するか
				if( ignore != null && ignore.equip != null && ignore.equip.Any( x => x.cn == equip.cn && x.op == equip.op) )
				{
					continue;
				}

				chk = completed;

				// Same flow as the quest block; a row passes when an equip stamp exists with a
				// count above zero.
				if( CheckUnlockStateEquip( equip, ref orResult ) == false )
				{
					chk = clear;
				}

				Master.EquipInfo data = MasterData.Equip.Find( equip.cn );

				tmp.Add( new PopupUnlock.TextInfo( string.Format( "装備品「{0}」を入手", data.name ), equip.op, chk ) );
			}

			//orの場合は全部falseだったらアンロック対象表示
			if( orResult == EOrResult.eFALSE )
			{
				AllOrClearSet( tmp, clear );
			}

			msg.AddRange( tmp );
		}

		if( master.chara != null )
		{
			tmp.Clear();

			//どれかクリアしている
			var orResult = EOrResult.eNONE;
			foreach( var chara in master.chara )
			{
				//無視するか
				if( ignore != null && ignore.chara != null && ignore.chara.Any( x => x.cn == chara.cn && x.op == chara.op) )
				{
					continue;
				}

				chk = completed;

				if( CheckUnlockStateChara( chara, ref orResult ) == false )
				{
					chk = clear;
				}

				Master.CharaInfo data = MasterData.Chara.Find( chara.cn );

				string text = data.name;
				// The text starts as the bare name. The first clause is joined with a possessive
				// particle and any second clause goes on a new line, which is detected by
				// comparing text with the name. The affection percentage is 100 * friendly /
				// GameDefine.FRIENDLY_MAX, so a character with both requirements gets the level on
				// the first line and the percentage on the next.
				if( chara.level > 0 )
				{
					text += (text == data.name ? "の" : "\r\n")+ string.Format( "レベルが{0}以上", chara.level );
				}
				if( chara.friendly > 0 )
				{
					text += (text == data.name ? "の" : "\r\n")+ string.Format( "好感度が{0}％以上", 100 * chara.friendly / GameDefine.FRIENDLY_MAX );
				}
				// With no level and no affection requirement, the condition reads as the character
				// simply joining.
				if( text == data.name )
				{
					text += "が仲間になる";
				}

				tmp.Add( new PopupUnlock.TextInfo( text, chara.op, chk ) );
			}

			//orの場合は全部falseだったらアンロック対象表示
			if( orResult == EOrResult.eFALSE )
			{
				AllOrClearSet( tmp, clear );
			}

			msg.AddRange( tmp );
		}

		if( master.item != null )
		{
			tmp.Clear();

			//どれかクリアしている
			var orResult = EOrResult.eNONE;
			foreach( var item in master.item )
			{
				//無視するか
				if( ignore != null && ignore.item != null && ignore.item.Any( x => x.cn == item.cn && x.op == item.op) )
				{
					continue;
				}

				chk = completed;

				if( CheckUnlockStateItem( item, ref orResult ) == false )
				{
					chk = clear;
				}

				Master.ItemInfo data = MasterData.Item.Find( item.cn );

				string text = "アイテム「" + data.name + "」を";
				// The quantity phrase is added only for counts above 1, so a count of 1 or less
				// reads as just obtaining the item.
				if( item.count > 1 )
				{
					text += string.Format( "{0}個以上", item.count );
				}
				text += "入手する。";

				tmp.Add( new PopupUnlock.TextInfo( text, item.op, chk ) );
			}

			//orの場合は全部falseだったらアンロック対象表示
			if( orResult == EOrResult.eFALSE )
			{
				AllOrClearSet( tmp, clear );
			}

			msg.AddRange( tmp );
		}

		if( master.location != null )
		{
			tmp.Clear();

			//どれかクリアしている
			var orResult = EOrResult.eNONE;
			foreach( var location in master.location )
			{
				//無視するか
				if( ignore != null && ignore.location != null && ignore.location.Any( x => x.cn == location.cn && x.op == location.op) )
				{
					continue;
				}

				chk = completed;

				if( CheckUnlockStateLocation( location, ref orResult ) == false )
				{
					chk = clear;
				}

				// Location names come from WorldDictionary rather than MasterData.
				WorldDictionary.Location data = WorldDictionary.FindLocation( location.cn );

				tmp.Add( new PopupUnlock.TextInfo( "ロケーション「" + data.info.name + "」に辿りつく", location.op, chk ) );
			}

			//orの場合は全部falseだったらアンロック対象表示
			if( orResult == EOrResult.eFALSE )
			{
				AllOrClearSet( tmp, clear );
			}

			msg.AddRange( tmp );
		}

		// Rows are grouped by category in the order quest, equip, chara, item, location.
		return msg;
	}


	/// <summary>
	/// And「or」の場合はいずれかClear、「and」はすべてClear.
	/// </summary>
	/// <returns>The or set.</returns>
	/// <param name="msgList">Message list.</param>
	static List<PopupUnlock.TextInfo> AllOrClearSet( List<PopupUnlock.TextInfo> msgList, bool clear )
	{
		// Changes the entries in place and returns the same list. Rows whose op is not eOR keep
		// their own result.
		foreach( var msg in msgList )
		{
			if( msg.op == (int)EOperand.eOR )
			{
				msg.clear = clear;
			}
		}

		return msgList;
	}

	/// <summary>
	/// Ands the check.
	/// </summary>
	public enum EOperand
	{
		/// <summary>
		/// These values are compared with the int op fields of master records, so by declaration
		/// order eAND is 1 and eOR is 2. The checks in this class treat any op other than eOR,
		/// including eNONE, as AND.
		/// </summary>
		eNONE,
		eAND,
		eOR,
	}
	
	/// <summary>
	/// Or result.
	/// </summary>
	public enum EOrResult
	{
		/// <summary>
		/// Running state of one OR group. It is eNONE until an OR entry is checked, eTRUE once any
		/// entry passes (and it then stays eTRUE), and eFALSE while every checked entry has failed.
		/// </summary>
		eNONE,
		eTRUE,
		eFALSE,
	}
	
	/// <summary>
	/// アンロック状態をチェック
	/// </summary>
	/// <returns><c>true</c>, if unlock state was checked, <c>false</c> otherwise.</returns>
	/// <param name="op">Op.</param>
	/// <param name="orResult">Or result.</param>
	/// <param name="func">Func.</param>
	public static bool CheckUnlockState( EOperand op, ref EOrResult orResult, Func<bool> func )
	{
		//ORは常に数値をセーブ
		if( op == EOperand.eOR )
		{
			//すでにTRUEならtrue
			if( orResult == EOrResult.eTRUE )
			{
				// An OR group that is already satisfied short-circuits, so func is not called for
				// the remaining OR entries.
				return true;
			}
		}

		//関数チェック
		bool ret = func();

		//TRUEならok
		if( ret == true )
		{
			if( op == EOperand.eOR )
			{
				//クリアTRUE
				orResult = EOrResult.eTRUE;
			}
			return true;
		}

		//ORならfalseでも数値をセーブ
		if( op == EOperand.eOR )
		{
			//クリアFALSE
			orResult = EOrResult.eFALSE;
			// A failed OR entry still returns true; the failure shows only through orResult, and
			// callers must inspect it after the whole group.
			return true;
		}

		// Only a failing non-OR entry returns false.
		return false;
	}

	/// <summary>
	/// Quest中身チェック
	/// </summary>
	/// <returns><c>true</c>, if unlock state quest was checked, <c>false</c> otherwise.</returns>
	/// <param name="quest">Quest.</param>
	/// <param name="orResult">Or result.</param>
	public static bool CheckUnlockStateQuest( Master.UnlockBase quest, ref EOrResult orResult )
	{
		// The int op is cast straight to EOperand; the entry passes when the quest is cleared.
		return CheckUnlockState(
			(EOperand)quest.op,	//andかor
			ref orResult,		//or用の変数
			delegate() {		//クリアチェック
				return GameStateManager.Quest.IsClear( quest.cn );
			}
		);
	}

	public static bool CheckUnlockStateChara( Master.UnlockChara unlockChara, ref EOrResult orResult )
	{
		return CheckUnlockState(
			(EOperand)unlockChara.op,	//andかor
			ref orResult,				//or用の変数
			delegate() {				//クリアチェック
				// Fails if the character is absent from the player's list. Otherwise the owned
				// level and affection must be at or above the required values, so a requirement of
				// 0 passes for any stored value of at least 0.
				CharaInfo info = GameStateManager.CharaList.Find( unlockChara.cn );
				if( info == null )
				{
					return false;
				}

				if( unlockChara.level > info.level )
				{
					return false;
				}
				
				if( unlockChara.friendly > info.friendly )
				{
					return false;
				}

				return true;
			}
		);
	}

	
	public static bool CheckUnlockStateEquip( Master.UnlockBase equip, ref EOrResult orResult )
	{
		return CheckUnlockState(
			(EOperand)equip.op,	//andかor
			ref orResult,		//or用の変数
			delegate() {		//クリアチェック
				InventoryEquipStampInfo eq = GameStateManager.Inventory.GetEquipStamp( equip.cn );
				return( eq != null && eq.count > 0 );
			}
		);
	}
	
	public static bool CheckUnlockStateItem( Master.UnlockItem item, ref EOrResult orResult )
	{
		return CheckUnlockState(
			(EOperand)item.op,	//andかor
			ref orResult,		//or用の変数
			delegate() {		//クリアチェック
				// Passes when the owned count is at least the required count, so a requirement of
				// 0 passes for any count of at least 0.
				return ( item.count <= GameStateManager.Inventory.GetItemCount( item.cn ) );
			}
		);
	}
	
	public static bool CheckUnlockStateLocation( Master.UnlockBase loc, ref EOrResult orResult )
	{
		return CheckUnlockState(
			(EOperand)loc.op,		//andかor
			ref orResult,			//or用の変数
			delegate() {			//クリアチェック
				// A location counts as reached when a stamp record exists for it.
				return ( GameStateManager.LocStamp.Find( loc.cn ) != null );
			}
		);
	}

	public static bool CheckUnlockStateMission( Master.UnlockBase mi, ref EOrResult orResult )
	{
		return CheckUnlockState(
			(EOperand)mi.op,		//andかor
			ref orResult,			//or用の変数
			delegate() {			//クリアチェック
				MissionClearInfo missionInfo = GameStateManager.Mission.Find( mi.cn );
				// A mission counts only after its reward was taken, not merely when a record
				// exists.
				return( missionInfo != null && missionInfo.reward_get > 0 );
			}
		);
	}

	/// <summary>
	/// Quest配列中身チェック
	/// </summary>
	/// <returns><c>true</c>, if unlock state quest list was checked, <c>false</c> otherwise.</returns>
	/// <param name="quests">Quests.</param>
	public static bool CheckUnlockStateQuestList( Master.UnlockBase[] quests )
	{
		// Evaluates a whole category. A failing AND entry returns false at once, and the OR
		// entries pass only if at least one of them passed. Example: [AND cleared, OR not cleared,
		// OR not cleared] leaves orResult at eFALSE and returns false. An empty array leaves eNONE
		// and returns true.
		EOrResult orResult = EOrResult.eNONE;
		foreach( var quest in quests )
		{
			if( CheckUnlockStateQuest( quest, ref orResult ) == false )
			{
				return false;
			}
		}
		return( orResult != EOrResult.eFALSE );
	}

	public static bool CheckUnlockStateCharaList( Master.UnlockChara[] charas )
	{
		// Same rule as CheckUnlockStateQuestList, applied to character conditions.
		EOrResult orResult = EOrResult.eNONE;
		foreach( var chara in charas )
		{
			if( CheckUnlockStateChara( chara, ref orResult ) == false )
			{
				return false;
			}
		}
		return( orResult != EOrResult.eFALSE );
	}
	
	
	public static bool CheckUnlockStateEquipList( Master.UnlockBase[] equips )
	{
		// Same rule, applied to equip conditions.
		EOrResult orResult = EOrResult.eNONE;
		foreach( var equip in equips )
		{
			if( CheckUnlockStateEquip( equip, ref orResult ) == false )
			{
				return false;
			}
		}
		return( orResult != EOrResult.eFALSE );
	}
	
	public static bool CheckUnlockStateItemList( Master.UnlockItem[] items )
	{
		// Same rule, applied to item conditions.
		EOrResult orResult = EOrResult.eNONE;
		foreach( var item in items )
		{
			if( CheckUnlockStateItem( item, ref orResult ) == false )
			{
				return false;
			}
		}
		return( orResult != EOrResult.eFALSE );
	}
	
	public static bool CheckUnlockStateLocationList( Master.UnlockBase[] locs )
	{
		// Same rule, applied to location conditions.
		EOrResult orResult = EOrResult.eNONE;
		foreach( var loc in locs )
		{
			if( CheckUnlockStateLocation( loc, ref orResult ) == false )
			{
				return false;
			}
		}
		return( orResult != EOrResult.eFALSE );
	}
	
	public static bool CheckUnlockStateMissionList( Master.UnlockBase[] missions )
	{
		// Same rule, applied to mission conditions.
		EOrResult orResult = EOrResult.eNONE;
		foreach( var mission in missions )
		{
			if( CheckUnlockStateMission( mission, ref orResult ) == false )
			{
				return false;
			}
		}
		return( orResult != EOrResult.eFALSE );
	}

	public static bool IsUnlock( int cn )
	{
		// Resolves the unlock id through MasterData; the overload below treats a null record as
		// unlocked.
		var unlock = MasterData.Unlock.Find( cn );
		return IsUnlock( unlock );
	}

	/// <summary>
	/// コンテンツがアンロックされているか.
	/// </summary>
	/// <returns><c>true</c>, if unlock was ised, <c>false</c> otherwise.</returns>
	/// <param name="master">Unlock master.</param>
	/// <param name="bQuest">If set to <c>true</c> クエスト系.</param>
	/// <param name="bEquip">If set to <c>true</c>装備.</param>
	/// <param name="bChara">If set to <c>true</c>キャラ.</param>
	/// <param name="bItem">If set to <c>true</c>アイテム.</param>
	/// <param name="bLocation">If set to <c>true</c>ロケーション.</param>
	/// <param name="bMission">If set to <c>true</c>ミッション.</param>
	public static bool IsUnlock(Master.UnlockInfo master, bool bQuest=true, bool bEquip=true, bool bChara=true,
	                            bool bItem=true, bool bLocation=true, bool bMission=true)
	{
		// No master record means there is nothing to satisfy, so it counts as unlocked.
		if( master == null )
		{
			return true;
		}

		//ALLチェック
		//true
		if( master.quest != null )
		{
			// A category takes part only if its flag is set and it has entries. master.op joins
			// the categories: under AND any failing category returns false at once, and under OR
			// any passing category returns true at once.
			if( bQuest == true && master.quest.Length > 0 )
			{
				bool isUnlock = true;
				if( CheckUnlockStateQuestList( master.quest ) == false )
				{
					isUnlock = false;
				}
				
				if( master.op != (int)EOperand.eOR && isUnlock == false )
				{
					return false;
				}
				
				if( master.op == (int)EOperand.eOR && isUnlock == true )
				{
					return true;
				}
			}
		}

		if( master.equip != null )
		{
			if( bEquip == true && master.equip.Length > 0 )
			{
				bool isUnlock = true;
				if( CheckUnlockStateEquipList( master.equip ) == false )
				{
					isUnlock = false;
				}
				
				if( master.op != (int)EOperand.eOR && isUnlock == false )
				{
					return false;
				}
				
				if( master.op == (int)EOperand.eOR && isUnlock == true )
				{
					return true;
				}
			}
		}

		if( master.chara != null )
		{
			if( bChara == true && master.chara.Length > 0 )
			{
				bool isUnlock = true;
				if( CheckUnlockStateCharaList( master.chara ) == false )
				{
					isUnlock = false;
				}

				if( master.op != (int)EOperand.eOR && isUnlock == false )
				{
					return false;
				}

				if( master.op == (int)EOperand.eOR && isUnlock == true )
				{
					return true;
				}
			}
		}

		if( master.item != null )
		{
			if( bItem == true && master.item.Length > 0 )
			{
				bool isUnlock = true;
				if( CheckUnlockStateItemList( master.item ) == false )
				{
					isUnlock = false;
				}
				
				if( master.op != (int)EOperand.eOR && isUnlock == false )
				{
					return false;
				}
				
				if( master.op == (int)EOperand.eOR && isUnlock == true )
				{
					return true;
				}
			}
		}

		if( master.location != null )
		{
			if( bLocation == true && master.location.Length > 0 )
			{
				bool isUnlock = true;
				if( CheckUnlockStateLocationList( master.location ) == false )
				{
					isUnlock = false;
				}
				
				if( master.op != (int)EOperand.eOR && isUnlock == false )
				{
					return false;
				}
				
				if( master.op == (int)EOperand.eOR && isUnlock == true )
				{
					return true;
				}
			}
		}

		if( master.mission != null )
		{
			if( bMission == true && master.mission.Length > 0 )
			{
				bool isUnlock = true;
				if( CheckUnlockStateMissionList( master.mission ) == false )
				{
					isUnlock = false;
				}

				if( master.op != (int)EOperand.eOR && isUnlock == false )
				{
					return false;
				}

				if( master.op == (int)EOperand.eOR && isUnlock == true )
				{
					return true;
				}
			}
		}

		// Reached only when no category decided early. An OR master with no passing category,
		// including one with no evaluated category, is locked. An AND master with no failing
		// category is unlocked.
		if( master.op == (int)EOperand.eOR )
		{
			return false;
		}

		return true;
	}
	
	/// <summary>
	/// クエスト取得ポップアップ.
	/// </summary>
	/// <returns>The unlock quest.</returns>
	/// <param name="get">Get.</param>
	public static int CreateGetUnlockPopup( ResponseGet get, Action endAction = null )
	{
		// Shows every message from the whole response as one popup sequence and returns how many
		// there were, even when that is zero.
		string[] messages = FindUnlockMessagesByGet( get );
		PopupManager.CreateByList( messages, endAction  );

		return messages.Length;
	}

	/// <summary>
	/// クエスト取得ポップアップ.
	/// </summary>
	/// <returns>The unlock quest.</returns>
	/// <param name="getEquip">Get equip.</param>
	public static int CreateGetUnlockPopup( ResponseGet.GetEquipInfo getEquip, List<int> newEquipList, ref List<int> ignoreList, Action endAction = null )
	{
		// The equip is treated as new for quest unlocks only when its new flag is positive.
		// ignoreList is shared with the caller, so later calls in the same batch skip unlocks
		// already reported.
		string[] messages = FindUnlockMessagesByGetEquip( getEquip.cn, getEquip.id, (getEquip.@new > 0), newEquipList, ref ignoreList );

		// With nothing to show, endAction runs immediately so that the caller's flow continues.
		if( messages.Length <= 0 )
		{
			//何も無い時は空で返す
			if( endAction != null )
			{
				endAction();
			}
			return 0;
		}

		PopupManager.CreateByList( messages, endAction );
		
		return messages.Length;
	}

	/// <summary>
	/// クエストクリアで開放できるロケーションのポップアップ表示
	/// </summary>
	/// <param name="questCn">Quest cn.</param>
	public static void PopupUnlockLocationByQuestClear( int questCn, Action<Master.AreaInfo> onClose = null, Action onAllEnd = null )
	{
		// Collects the locations revealed by the unlock ids that this quest clear newly triggers.
		var list = FindUnlockLocation( FindUnlockIdByQuestClear( questCn ) );
		if( list == null || list.Count <= 0 )
		{
			//何も無い時は空で返す
			if( onAllEnd != null )
			{
				onAllEnd();
			}
			return;
		}

		// Shows one popup per distinct area, not per location.
		var areaList = list.Select( x => x.area.info ).Distinct().ToArray();
		var messages = new List<string>();
		foreach( var area in areaList )
		{
			messages.Add( GetUnlockMessageLocationArea( area ) );
		}

		int index = 0;
		PopupManager.CreateByList(
			messages.ToArray(),
			onAllEnd,
			delegate(EAction act){
				// index advances on each close, so the Nth close passes the Nth area to onClose;
				// this requires the popups to close in list order.
				if( onClose != null ) onClose( areaList[index] );
				++index;
			}
		);
	}

	/// <summary>
	/// 祝福ポップアップの表示
	/// </summary>
	public static void PopupUnlockBenediction( int questCn, ResponseGet get, Action onAllEnd = null )
	{
		// Gathers the unlock ids newly triggered by this response's items and by the quest clear.
		// The whole item list is passed as the batch, so each item is checked with the others in
		// view.
		var unlockList = new List<int>();
		var beforeList = new List<int>();

		//今回取得
		if( get != null && get.item != null )
		{
			//ResponseGet内のアイテムリスト
			var getList = get.item.Select( x => new UnlockManager.ItemInfo( x.cn, x.count ) ).ToList();

			//今回取得したアイテムの中に必要アイテムが含まれているかチェック
			foreach( var item in get.item )
			{
				unlockList.AddRange( FindUnlockListByItem( item.cn, item.count, getList ) );
			}
		}

		//クエストクリア
		unlockList.AddRange( FindUnlockIdByQuestClear( questCn ) );

		// Collects benedictions only to test whether any exist; a single fixed message is shown,
		// and onAllEnd is called when it closes, or at once when there is nothing to show.
		var benedictions = new List<Master.BenedictionInfo>();
		//クエストアンロックと一致する祝福を取得
		foreach( var info in MasterData.Benediction.list )
		{
			if( unlockList.Contains( info.unlock_cn ) )
			{
				benedictions.Add( info );
			}
		}

		//ポップアップ内容があるか
		if( benedictions.Count > 0 )
		{
			PopupManager.Create( "クジラの城の開放により、選べる祝福の種類が増えました。", delegate { if( onAllEnd != null ) onAllEnd(); }, ESEMenuKind.eWINDOW_OPEN );
		}
		else if( onAllEnd != null )
		{
			onAllEnd();
		}
	}

	/// <summary>
	/// キャラの通常相関図のレベルを表示する場合のマスタ
	/// </summary>
	/// <returns>The unlock dialogram level by chara.</returns>
	/// <param name="charaId">Chara identifier.</param>
	public static int FindUnlockDiaglamLevelByChara( int charaId )
	{
		// Returns the highest correlation level for this character whose unlock id is unlocked, or
		// 0 if none is. Every matching character entry is scanned.
		int ret = 0;
		foreach (var chara in MasterData.Chara.correlation.chara)
		{
			if( chara.cn != charaId )
				continue;

			foreach (var level in chara.level)
			{
				if( IsUnlock (level.unlock_cn) == false)
					continue;
				
				ret = Mathf.Max(ret, level.level);
				
			}
		}

		return ret;
	}

	/// <summary>
	/// アンロックをキーにしてクエストを取得する
	/// </summary>
	/// <returns>The unlock quest.</returns>
	/// <param name="unlockCn">Unlock cn.</param>
	public static Master.QuestList[] FindUnlockQuest( int unlockCn )
	{
		//MasterDataを完成して渡す
		var list = MasterData.Quest.list.Where( x=>x.unlock_cn == unlockCn ).ToArray();

		return list;
	}

	/// <summary>
	/// When includeVissible is set, also includes quests made visible by an id in the list;
	/// negative visible_unlock_cn values are skipped.
	/// </summary>
	public static Master.QuestList[] FindUnlockQuestByList( List<int> unlockList, bool includeVissible = true )
	{
		//MasterDataを完成して渡す
		var list = MasterData.Quest.list.Where( x=>unlockList.Contains( x.unlock_cn ) || ( includeVissible && 0 <= x.visible_unlock_cn && unlockList.Contains( x.visible_unlock_cn ) ) ).ToArray();

		return list;
	}

	/// <summary>
	/// Only quests whose visibility, not their unlock, is tied to an id in the list.
	/// </summary>
	public static Master.QuestList[] FindVissibleQuestByList( List<int> unlockList )
	{
		//MasterDataを完成して渡す
		var list = MasterData.Quest.list.Where( x=>0 <= x.visible_unlock_cn && unlockList.Contains( x.visible_unlock_cn ) ).ToArray();
		
		return list;
	}

	/// <summary>
	/// キャラレベルのアンロックチェック
	/// </summary>
	/// <param name="charaNo">Chara no.</param>
	/// <param name="levelBefore">Level before.</param>
	/// <param name="levelAfter">Level after.</param>
	/// <param name="friendly">Friendly.</param>
	public static List<int> FindUnlockCharaLevel( int charaNo, int levelBefore, int levelAfter, int friendly )
	{
		var ret = new List<int>();

		// With no level change, nothing new can trigger.
		if( levelBefore == levelAfter )
		{
			return ret;
		}
		
		//-キャラレベルチェック-
		foreach( var unlockInfo in MasterData.Unlock.list )
		{
			// For each unlock with character conditions, chk keeps the conditions this change did
			// not newly meet. A condition is met when its level lies in (levelBefore, levelAfter],
			// its affection requirement is at most friendly, and its cn is this character.
			// Example: going from 9 to 12 triggers levels 10 to 12 but not 9 or 13, and a level
			// drop triggers nothing. If chk lost no entry, the change was irrelevant; otherwise
			// the whole unlock must now hold.
			if( unlockInfo.chara == null || unlockInfo.chara.Count() <= 0 )
			{
				continue;
			}
			
			//今回のキャラレベル変化で発生しないアンロック条件を全て削除
			var chk = unlockInfo.chara.Where( x => !( x.level > levelBefore && x.level <= levelAfter
			                                         && x.friendly <= friendly && x.cn == charaNo ) );

			//残ったリストが減っていれば発生.
			if( chk.Count() >= unlockInfo.chara.Count() )
				continue;

			//残ったリストの状態でアンロック.
			if( IsUnlock(unlockInfo) == false )
				continue;
			
			// Unlike the item, equip and quest searches, no OR sibling check is done here.
			ret.Add( unlockInfo.cn );
		}

		return ret;
	}

	/// <summary>
	/// キャラフレンドリーのアンロックチェック
	/// </summary>
	/// <param name="charaNo">Chara no.</param>
	/// <param name="friendlyBefore">Friendly before.</param>
	/// <param name="friendlyAfter">Friendly after.</param>
	/// <param name="level">Level.</param>
	public static List<int> FindUnlockFriendly( int charaNo, int friendlyBefore, int friendlyAfter, int level )
	{
		var ret = new List<int>();
		
		if( friendlyBefore == friendlyAfter )
		{
			return ret;
		}
		
		//-キャラ好感度チェック-
		foreach( var unlockInfo in MasterData.Unlock.list )
		{
			if( unlockInfo.chara == null || unlockInfo.chara.Count() <= 0 )
			{
				continue;
			}
			
			// Mirror of FindUnlockCharaLevel with affection as the moving value. A condition
			// triggers when its affection lies in (friendlyBefore, friendlyAfter] and its level
			// requirement is at most level.
			var chk = unlockInfo.chara.Where( x => !( x.friendly > friendlyBefore && x.friendly <= friendlyAfter
			                                         && x.level <= level && x.cn == charaNo ) );
			if( chk.Count() >= unlockInfo.chara.Count() )
				continue;
			
			if( IsUnlock(unlockInfo) == false )
				continue;
			
			ret.Add( unlockInfo.cn );
		}

		return ret;
	}
	
	/// <summary>
	/// アイテムゲット時のクエストアンロックチェック
	/// </summary>
	/// <returns>The unlock by get.</returns>
	/// <param name="cn">Cn.</param>
	/// <param name="count">Count.</param>
	/// <param name="getList">Get list.</param>
	/// <param name="ignoreUnlock">新規にゲットしたアイテムの場合は未解放を無視する.</param>
	public static List<int> FindUnlockListByItem( int cn, int count, List<ItemInfo> getList, List<int> ignoreUnlock = null )
	{
		var ret = new List<int>();

		//獲得する前のItem所持数をキャッシュ.
		var itemCount = new Dictionary<int, int >();
		// The range checks below treat this stored count as already including the acquired amount
		// and subtract count to get the earlier amount. Other item ids are added to the cache on
		// demand by the OR check.
		itemCount.Add( cn, GameStateManager.Inventory.GetItemCount(cn) );

		foreach( var unlockInfo in MasterData.Unlock.list )
		{
			if( unlockInfo.item == null )
			{
				continue;
			}

			//未解放リストで無視するか
			if( ignoreUnlock != null && ignoreUnlock.Contains(unlockInfo.cn) )
			{
				continue;
			}

			// Picks the first condition on this item whose threshold this acquisition crossed.
			// Example: a stored count of 5 with count 3 gives an earlier amount of 2. Thresholds 3
			// to 5 match, 2 was already met, and 6 is not met yet.
			var item = Array.Find( unlockInfo.item,
			                      delegate(Master.UnlockItem x){
				return( x.cn == cn && x.count <= itemCount[cn] && x.count > itemCount[cn]-count );
			} );
			if( item == null )
			{
				continue;
			}

			//どれかクリアしている
			var chk = OtherOrCheck( item, unlockInfo.item,
			                      delegate(Master.UnlockItem check){
				// The delegate answers whether another OR item condition already held. A true
				// result makes OtherOrCheck return false, and the unlock is skipped.
				if( itemCount.ContainsKey( check.cn ) == false )
				{
					itemCount[check.cn] = GameStateManager.Inventory.GetItemCount(check.cn);
				}
				//所持アイテム数が足りない
				if( check.count > itemCount[check.cn] )
				{
					return false;
				}

				//今回ゲットしたアイテムでクリアしたか.
				var getIndex = getList.FindIndex( delegate(ItemInfo x){
					return( x.cn == check.cn && check.count > itemCount[check.cn]-x.count );
				} );
				// getIndex is the first batch entry for that item whose amount crossed its
				// threshold; if there is none, the threshold was met before the batch. If an
				// earlier batch entry for the same item exists (orgIndex < getIndex), the delegate
				// returns false and the sibling is not counted as already met.
				if( getIndex < 0 )
				{
					return true;
				}

				var orgIndex = getList.FindIndex( delegate(ItemInfo x){
					return( x.cn == check.cn );
				} );

				//今回のゲット前にクリア済み
				if( orgIndex < getIndex )
				{
					return false;
				}

				return true;
			} );
			if( chk == false )
				continue;

			//orの場合でアイテムがまだ足りない.
			if( unlockInfo.op == (int)EOperand.eOR && IsUnlock(unlockInfo, true, true, true, false) )
			{
				// Items are excluded here (bItem false), so an OR master that the other categories
				// unlock without items is skipped.
				continue;
			}

			//アンロック
			if( IsUnlock(unlockInfo) == false )
				continue;
			
			ret.Add( unlockInfo.cn );
		}

		return ret;
	}

	/// <summary>
	/// 装備ゲットした時の、アンロック一覧
	/// </summary>
	/// <returns>The unlock by equip.</returns>
	/// <param name="equipCn">Equip cn.</param>
	/// <param name="newEquipList">New equip list.</param>
	/// <param name="ignoreUnlock">Ignore unlock.</param>
	public static List<int> FindUnlockListByEquip( int equipCn, List<int> newEquipList, List<int> ignoreUnlock = null )
	{
		var ret = new List<int>();
		// Same trigger search as FindUnlockListByItem, keyed by equip id.
		foreach( var unlockInfo in MasterData.Unlock.list )
		{
			if( unlockInfo.equip == null )
			{
				continue;
			}
			
			//未解放リストで無視するか
			if( ignoreUnlock != null && ignoreUnlock.Contains(unlockInfo.cn) )
			{
				continue;
			}
			
			// Only the first condition naming this equip is used, and unlike items no count
			// threshold is checked.
			var equip = Array.Find( unlockInfo.equip,
			                       delegate(Master.UnlockBase x){
				return( x.cn == equipCn );
			} );
			if( equip == null )
			{
				continue;
			}
			
			//どれかクリアしている
			var chk = OtherOrCheck( equip, unlockInfo.equip,
			                       delegate(Master.UnlockBase check){
				// The delegate returns true when another OR equip was held before this one
				// arrived, which makes the caller skip the unlock. Example with newEquipList [A,
				// B] as OR siblings: for A, B sits later (getIndex 1 > orgIndex 0), so A triggers;
				// for B, A sits earlier, so B is skipped.
				InventoryEquipStampInfo stampCheck = GameStateManager.Inventory.GetEquipStamp( check.cn );
				//装備品所持していない.
				if( stampCheck == null || stampCheck.count <= 0 )
				{
					return false;
				}

				// Without a new-equip list, every owned sibling counts as held before.
				if( newEquipList == null )
				{
					return true;
				}

				var getIndex = newEquipList.FindIndex( delegate(int x){
					return( x == check.cn );
				} );
				//未所持じゃない場合はクリア済み
				if( getIndex < 0 )
				{
					return true;
				}

				var orgIndex = newEquipList.FindIndex( delegate(int x){
					return( x == equipCn );
				} );
				
				//今回のゲット前にクリア済み
				if( getIndex > orgIndex )
				{
					return false;
				}

				return true;
			} );
			if( chk == false )
				continue;
			
			//orの場合でアイテムがまだ足りない.
			if( unlockInfo.op == (int)EOperand.eOR && IsUnlock(unlockInfo, true, false, true, true) )
			{
				// Equips are excluded here (bEquip false), so an OR master that the other
				// categories already unlock is skipped.
				continue;
			}
			
			//アンロック
			if( IsUnlock(unlockInfo) == false )
				continue;
			
			ret.Add( unlockInfo.cn );
		}
		
		return ret;
	}

	/// <summary>
	/// OR条件グループでないなら常にtrue、グループの場合は他の条件が成立していた場合は何もしない.
	/// </summary>
	/// <returns><c>true</c> if this instance other or check the specified check unlockList func; otherwise, <c>false</c>.</returns>
	/// <param name="check">Check.</param>
	/// <param name="unlockList">Unlock list.</param>
	/// <param name="func">Func.</param>
	/// <typeparam name="T">The 1st type parameter.</typeparam>
	public static bool OtherOrCheck<T>( T check, T[] unlockList, Func<T, bool> func ) where T : Master.UnlockBase
	{
		//ORでなければ常にtrue
		if( check.op != (int)EOperand.eOR )
		{
			// An AND entry never depends on its siblings.
			return true;
		}
		
		//どれか1つチェックが成功してればokで良いので、成功しようがなかったらcontinue;
		foreach( var unlock in unlockList )
		{
			//自分ならパス
			if( unlock.cn == check.cn || unlock.op != (int)EOperand.eOR )
			{
				// Siblings are told apart by cn, so any entry sharing check's cn is skipped along
				// with the non-OR entries.
				continue;
			}
			
			//1つでも条件を満たしていたらアウト.
			var ret = func.Invoke(unlock);
			// A sibling passing func means something else already satisfied the OR group, so
			// returning false tells the caller to drop this unlock.
			if( ret ==false  )
			{
				continue;
			}
			
			//どれか1つチェックが成功した場合はこの条件以外を無視する.
			return false;
		}

		//他にOR条件がなかった場合はtrue
		return true;
	}

	/// <summary>
	/// クエストのクリアをキーにしてアンロック対象のアンロックリストIDを返す.
	/// </summary>
	/// <returns>The unlock list IDs.</returns>
	/// <param name="questId">Quest identifier.</param>
	public static List<int> FindUnlockIdByQuestClear( int questId )
	{
		//最終的に返すリスト
		var ret = new List<int>();
		
		// Without master data there is nothing to search.
		if( MasterData.Unlock.list == null )
		{
			return ret;
		}
		
		// Holds the quest condition that names questId in the unlock currently examined.
		Master.UnlockBase check = null;
		//--クエストクリアのチェック--
		foreach( var unlockInfo in MasterData.Unlock.list )
		{
			if( unlockInfo.quest == null )
			{
				continue;
			}
			//クエストIDがリストに含まれているかどうか
			check = unlockInfo.quest.FirstOrDefault( x => x.cn == questId );
			//含まれていなければ次に行く
			if( check == null )
			{
				continue;
			}
			
			//他にORが存在すればアウト
			var chk = OtherOrCheck( check, unlockInfo.quest,
			                       delegate(Master.UnlockBase check2){
				//クリアしていない
				var questAfter = GameStateManager.Quest.Find( check2.cn );
				// A sibling quest counts as done when a state record exists with clear above 0.
				if( questAfter == null || questAfter.clear <= 0 )
				{
					return false;
				}
				return true;
			} );
			if( chk == false )
				continue;
			
			//orの場合でクエストがまだ足りない.
			if( unlockInfo.op == (int)EOperand.eOR && IsUnlock(unlockInfo, false, true, true, true) )
			{
				// Quests are excluded here (bQuest false), so an OR master that the other
				// categories already unlock is skipped.
				continue;
			}
			
			//アンロックチェック
			if( IsUnlock(unlockInfo) == false )
				continue;
			
			//アンロックの中身がTRUEだったら無条件で追加
			ret.Add( unlockInfo.cn );
		}
		
		return ret;
	}

	/// <summary>
	/// 関連するキャラを取得.
	/// </summary>
	/// <returns>The unlock correlation chara.</returns>
	/// <param name="unlockList">Unlock list.</param>
	public static List<int> FindUnlockCorrelationChara( List<int> unlockList )
	{
		var ret = new List<int>();

		// Null or empty input and a missing correlation table both give an empty list.
		if( unlockList == null || unlockList.Count <= 0 )
		{
			return ret;
		}

		if( MasterData.Chara.correlation == null )
		{
			return ret;
		}

		//通常相関図
		if( MasterData.Chara.correlation.chara != null )
		{
			foreach( var chara in MasterData.Chara.correlation.chara )
			{
				foreach( var level in chara.level )
				{
					if( unlockList.Contains( level.unlock_cn ) )
					{
						// Adds one entry per matching level, so the same character can appear more
						// than once.
						ret.Add( chara.cn );
					}
				}
			}
		}

		return ret;
	}

	/// <summary>
	/// 関連する矢印
	/// </summary>
	/// <returns>The unlock correlation arrow.</returns>
	/// <param name="unlockList">Unlock list.</param>
	public static List<int> FindUnlockCorrelationArrow( List<int> unlockList )
	{
		var ret = new List<int>();
		
		if( unlockList == null || unlockList.Count <= 0 )
		{
			return ret;
		}
		
		if( MasterData.Chara.correlation == null )
		{
			return ret;
		}
		
		//通常相関図
		if( MasterData.Chara.correlation.line != null )
		{
			foreach( var chara in MasterData.Chara.correlation.line )
			{
				//解禁条件がいずれか一つ当てはますればいいからLevelの最小値
				var level = chara.level.Min( x => x.level );
				
				//解禁条件は全部同じ値のLevelが入っている
				foreach( var l in chara.level ){
					// Only entries at the lowest level are checked. chara.level must be non-empty,
					// because Min throws on an empty sequence.
					if( l.level != level ){
						continue;
					}
					
					if( unlockList.Contains( l.unlock_cn ) )
					{
						ret.Add( chara.cn );
					}
				}
			}
		}
		
		return ret;
	}

	/// <summary>
	/// アンロック対象のロケーションの一覧を返す.
	/// </summary>
	/// <returns>The unlock location.</returns>
	/// <param name="unlockList">Unlock list.</param>
	public static List<WorldDictionary.Location> FindUnlockLocation( List<int> unlockList )
	{
		var ret = new List<WorldDictionary.Location>();

		//もしかしたらあるかもしれない
		if( unlockList == null )
		{
			return ret;
		}

		foreach( var cn in unlockList )
		{
			// Each unlock id can reveal several locations; null results are skipped.
			var list = WorldDictionary.FindUnlock(cn);
			if( list != null )
			{
				ret.AddRange( list );
			}
		}

		return ret;
	}

	/// <summary>
	/// ミッションクリアをトリガーにアンロックするリスト.
	/// </summary>
	/// <returns>The unlock mission.</returns>
	/// <param name="missionCn">Mission cn.</param>
	public static List<int> FindUnlockMission( int missionCn )
	{
		var ret = new List<int>();

		foreach( var unlockInfo in MasterData.Unlock.list )
		{
			if( unlockInfo.mission == null || unlockInfo.mission.Count() <= 0 )
			{
				continue;
			}

			// An unlock triggers when any of its mission conditions names missionCn and the whole
			// unlock holds now; no OR sibling filtering is applied.
			var missionCheck = false;
			foreach( var mission in unlockInfo.mission )
			{
				if( missionCn == mission.cn )
				{
					missionCheck = true;
					break;
				}
			}

			if ( missionCheck == false )
			{
				continue;
			}

			if( IsUnlock(unlockInfo) == false )
				continue;

			ret.Add( unlockInfo.cn );
		}

		return ret;
	}

	/// <summary>
	/// Ges the unlock message by get.
	/// </summary>
	/// <returns>The unlock message by get.</returns>
	/// <param name="get">Get.</param>
	public static string[] FindUnlockMessagesByGet( ResponseGet get )
	{
		var ret = new List<string>();

		// One ignore list is used for equips and then items, so an unlock reported for an equip is
		// not reported again for an item in the same response.
		var ignoreList = new List<int>();

		if( get.equip != null )
		{
			ret.AddRange( FindUnlockMessagesByGetEquipList( get.equip, ref ignoreList ) );
		}

		if( get.item != null )
		{
			ret.AddRange( FindUnlockMessagesByGetItemList( get.item, ref ignoreList ) );
		}

		return ret.ToArray();
	}

	/// <summary>
	/// 装備得た時のチェック
	/// </summary>
	/// <returns>The unlock messages by get equip.</returns>
	/// <param name="equipCn">Equip cn.</param>
	public static string[] FindUnlockMessagesByGetEquip( int equipCn, long equipId, bool isNew, List<int> newEquipList, ref List<int> ignoreList )
	{
		var ret = new List<string>();

		//とりあえず雑でバル
		if( isNew == true )
		{
			// Quest unlocks are searched only for new equips, while level-cap messages are checked
			// for every equip id.
			ret.AddRange( FindUnlockMessagesQuestByEquip( equipCn, newEquipList, ref ignoreList ) );
		}

		ret.AddRange( FindUnlockMessagesCharaLevel( equipId ) );

		return ret.ToArray();
	}

	/// <summary>
	/// 装備ゲットの時のアンロック条件ポップアップ.
	/// </summary>
	/// <returns>The unlock messages by get list.</returns>
	/// <param name="getList">Get list.</param>
	public static List<string> FindUnlockMessagesByGetEquipList( List<ResponseGet.GetEquipInfo> getList, ref List<int> ignoreList )
	{
		var ret = new List<string>();

		// newCheck keeps the batch order of the new equips, which FindUnlockListByEquip uses to
		// decide which OR sibling arrived first.
		var newCheck = getList.Where( x=>x.@new >= 1 ).Select( x=>x.cn ).ToList();

		//アイテムゲットする度に取得済みかチェック.
		foreach( var eq in getList )
		{
			if( eq.@new == 0 )
				continue;

			ret.AddRange( FindUnlockMessagesByGetEquip( eq.cn, eq.id, (eq.@new > 0), newCheck, ref ignoreList ) );

		}

		return ret;
	}


	/// <summary>
	/// アイテム獲得で開放できる条件を検索する
	/// </summary>
	/// <returns>The unlock messages by get item.</returns>
	/// <param name="item">Item.</param>
	public static List<string> FindUnlockMessagesByGetItem( ResponseGet.GetItemInfo item, List<ItemInfo> getList, ref List<int> ignoreList )
	{
		var ret = new List<string>();

		ret.AddRange( FindUnlockMessagesQuestByItem( item.cn, item.count, getList, ref ignoreList ) );
		
		return ret;
	}

	/// <summary>
	/// アイテムゲットの時のアンロック条件ポップアップ.
	/// </summary>
	/// <returns>The unlock messages by get list.</returns>
	/// <param name="getList">Get list.</param>
	public static List<string> FindUnlockMessagesByGetItemList( List<ResponseGet.GetItemInfo> getList, ref List<int> ignoreList )
	{
		var ret = new List<string>();
		
		//ResponseGet内のアイテムリスト
		var list = getList.Select( x => new ItemInfo( x.cn, x.count ) ).ToList();
		
		//アイテムゲットする度に取得済みかチェック.
		foreach( var item in getList )
		{
			// Every item is checked against the same full batch list.
			ret.AddRange( FindUnlockMessagesByGetItem( item, list, ref ignoreList ) );
		}
		
		return ret;
	}

	/// <summary>
	/// Ges the unlock messages.
	/// </summary>
	/// <returns>The unlock messages.</returns>
	/// <param name="unlockList">Unlock list.</param>
	public static string[] FindUnlockMessages( List<int> unlockList, bool bQuest )
	{
		var ret = new List<string>();
		
		if( bQuest == true )
		{
			ret.AddRange( FindUnlockMessagesQuest( unlockList ) );
		}
		
		return ret.ToArray();
	}

	/// <summary>
	/// 開放されるクエストのテキストバルを作成.
	/// </summary>
	/// <returns>The unlock messages quest.</returns>
	/// <param name="unlockList">Unlock list.</param>
	public static string[] FindUnlockMessagesQuest( List<int> unlockList )
	{
		var ret = new List<string>();
		
		foreach( var questInfo in MasterData.Quest.list )
		{
			// Master order sets the message order. A quest matching both ids gets only the unlock
			// message, not the appearance one.
			if( unlockList.Contains( questInfo.unlock_cn ) == true )
			{
				ret.Add( GetUnlockMessageQuest( questInfo, false ) );
			}
			else if( 0 <= questInfo.visible_unlock_cn && unlockList.Contains( questInfo.visible_unlock_cn ) == true )
			{
				ret.Add( GetUnlockMessageQuest( questInfo, true ) );
			}
		}
		
		return ret.ToArray();
	}
	
	public static string[] FindUnlockMessagesQuestByEquip( int cn, List<int> newList, ref List<int> ignoreList )
	{
		// The ids found are appended to ignoreList so that later calls in the batch skip them.
		var unlockList = FindUnlockListByEquip( cn, newList, ignoreList );
		ignoreList.AddRange( unlockList );

		return FindUnlockMessagesQuest( unlockList );
	}
	
	public static string[] FindUnlockMessagesQuestByItem( int cn, int count, List<ItemInfo> getList, ref List<int> ignoreList )
	{
		// Same as the equip variant: the ids found join ignoreList for the rest of the batch.
		var unlockList = FindUnlockListByItem( cn, count, getList, ignoreList );
		ignoreList.AddRange( unlockList );

		return FindUnlockMessagesQuest( unlockList );
	}

	/// <summary>
	/// 装備.
	/// </summary>
	/// <returns>The unlock messages new equip.</returns>
	/// <param name="equip_id">Equip id.</param>
	public static string[] FindUnlockMessagesCharaLevel( long equip_id )
	{
		var ret = new List<string>();

		// Reads the latest response held by GameStateManager rather than a parameter.
		var get = GameStateManager.ResData.get;
		if( get == null || get.chara == null )
		{
			return ret.ToArray();
		}

		//最後に計算して終了する.
		var charaUp = new Dictionary<int, int >();

		// Walks characters and their level-cap entries from last to first, summing each
		// character's up values. At any entry, charaUp holds that entry plus all later ones, so
		// the cap before that entry is the current cap minus the sum. Example: a current cap of 80
		// with entries up 5 (X) then up 5 (Y) shows Y as 75 to 80, then X as 70 to 75.
		for( int i=get.chara.Count-1; i>=0; --i )
		{
			var chara = get.chara[i];

			if( chara.note == null || chara.note.level_cap == null )
			{
				continue;
			}

			//エリム除く
			var charaInfo = GameStateManager.CharaList.Find( chara.cn );
			// Characters with playable at or below 0 are skipped.
			if( charaInfo.playable <= 0 )
			{
				continue;
			}

			//縁のある装備追加
			for( int j=chara.note.level_cap.Count-1; j>=0; --j )
			{
				var level_cap = chara.note.level_cap[j];

				if( charaUp.ContainsKey( chara.cn ) == false )
				{
					charaUp.Add( chara.cn, 0 );
				}

				//とりあえずポップアップする順番ソート前なのでこれで計算..
				charaUp[chara.cn] += level_cap.up;

				//縁のある装備が入手できた
				if( level_cap.equip_id == equip_id )
				{
					var charaMaster = MasterData.Chara.Find( chara.cn );
					ret.Add( string.Format( "縁のある装備の入手により、\r\n「{0}」の\nレベル上限がアップしました。\r\n\r\nレベル限界突破\r\n{1}→{2}",
					                       charaMaster.name,
					                       charaInfo.level_cap - charaUp[chara.cn],
					                        (charaInfo.level_cap - charaUp[chara.cn] + level_cap.up) ) );
				}
			}
		}

		return ret.ToArray();
	}

	/// <summary>
	/// キーアイテムを取得.
	/// </summary>
	/// <returns>The unlock key items.</returns>
	/// <param name="unlock_cn">Unlock cn.</param>
	public static Master.ItemInfo[] GetUnlockKeyItems( int unlock_cn )
	{
		var ret = new List<Master.ItemInfo>();

		//とりあえずItemのみ
		var unlock = MasterData.Unlock.Find( unlock_cn );
		// Only item conditions count as key items; entries with a count of 0 or less, or with no
		// item master, are left out.
		if( unlock.item == null )
			return ret.ToArray();

		foreach( var item in unlock.item )
		{
			if( item.count <= 0 )
			{
				continue;
			}

			var master = MasterData.Item.Find( item.cn );
			if( master == null )
			{
				continue;
			}

			ret.Add( master );
		}

		return ret.ToArray();
	}

	/// <summary>
	/// アンロックチェックの場所を返す
	/// </summary>
	/// <returns>The unlock message location.</returns>
	/// <param name="questCn">Quest cn.</param>
	public static string GetUnlockMessageLocationByQuest( int questCn )
	{
		// Looks for the quest on the world map first, then in each character's quest catalog. The
		// result is either a finished location string or, for a character, a format template that
		// GetUnlockMessageQuest completes.
		var location = WorldDictionary.FindQuest( questCn );
		if( location != null )
		{
			return GetUnlockMessageLocation( location );
		}

		foreach( var chara in MasterData.Chara.list )
		{
			if( GameStateManager.ContainsCatalogNo( chara.quest, questCn ) )
			{
				return GetUnlockMessageCorrelation( chara );
			}
		}

		return "どこかの場所";
	}
	
	/// <summary>
	/// アンロックチェックの場所がロケーションかどうかを返す
	/// </summary>
	/// <returns><c>true</c> ロケーション、<c>false</c> 相関図.</returns>
	/// <param name="questCn">Quest cn.</param>
	public static bool GetUnlockMessageLocationType( int questCn )
	{
		// Searches in the same order as GetUnlockMessageLocationByQuest, because
		// GetUnlockMessageQuest uses this answer to decide whether that string is a template. A
		// quest found in neither place counts as a location.
		var location = WorldDictionary.FindQuest( questCn );
		if( location != null )
		{
			return true;
		}
		
		foreach( var chara in MasterData.Chara.list )
		{
			if( GameStateManager.ContainsCatalogNo( chara.quest, questCn ) )
			{
				return false;
			}
		}
		
		return true;
	}

	/// <summary>
	/// locationCnからロケーション情報を返す.
	/// </summary>
	/// <returns>The unlock message location.</returns>
	/// <param name="locationCn">Location cn.</param>
	public static string GetUnlockMessageLocation( int locationCn )
	{
		return GetUnlockMessageLocation( WorldDictionary.FindLocation(locationCn) );
	}

	/// <summary>
	/// 国とロケーションの名前を返す.
	/// </summary>
	/// <returns>The unlock message location.</returns>
	/// <param name="location">Location.</param>
	static string GetUnlockMessageLocation( WorldDictionary.Location location )
	{
		// The placeholders stay unless the area or the location itself is unlocked, so locked
		// names are not shown.
		string area = "某国";
		string loc = "どこかの場所";

		//一応どちらもnullチェック
		if( location != null )
		{
			if( location.area != null && location.area.info != null && IsUnlock( location.area.info.unlock_cn ) )
			{
				area = location.area.info.name;
			}
			
			if( location.info != null && IsUnlock( location.info.unlock_cn ) )
			{
				loc = location.info.name;
			}
		}

		return string.Format("{0}の{1}", area, loc);
	}

	/// <summary>
	/// 相関図ロケーションのテキスト取得.
	/// </summary>
	/// <returns>The unlock message correlation.</returns>
	/// <param name="chara">Chara.</param>
	public static string GetUnlockMessageCorrelation( Master.CharaInfo chara )
	{
		string name = "誰か";
		
		//一応どちらもnullチェック
		if( chara != null && chara != null )
		{
			// The character's name is revealed only from correlation diagram level 2 upward.
			if(FindUnlockDiaglamLevelByChara( chara.cn ) >= 2)
			{
				name = chara.name;
			}
		}
		
		// Returns a format template where {0} takes the quest kind and {1} the closing phrase.
		return name + "の{0}\r\n相関図{1}";
	}

	/// <summary>
	/// クエストのタイプによって開放テキストバルを作成.
	/// </summary>
	/// <returns>The unlock message quest.</returns>
	/// <param name="quest">Quest.</param>
	public static string GetUnlockMessageQuest( Master.QuestList quest, bool isVissible = false )
	{
		string quest_cn = string.Empty;

		// Chooses the quest-kind phrase; unlisted types fall back to a generic scenario phrase.
		switch( (QuestManager.EQuestType)(quest.type) )	
		{
		case QuestManager.EQuestType.eItem:
			quest_cn = GetUnlockMessageEquipQuest( quest.cn );
			break;
		case QuestManager.EQuestType.eKizuna:
			quest_cn = GetUnlockMessageKizunaQuest( quest.cn );
			break;
		case QuestManager.EQuestType.eMain:
			quest_cn = GetUnlockMessageMainQuest( quest.cn );
			break;
		case QuestManager.EQuestType.eSide:
			quest_cn = GetUnlockMessageSideQuest( quest.cn );
			break;
		case QuestManager.EQuestType.eEvent:
		case QuestManager.EQuestType.eEventFree:
		case QuestManager.EQuestType.eChallenge:
			quest_cn = GetUnlockMessageEventQuest( quest.cn );
			break;
		default:
			quest_cn = "シナリオが";
			break;
		}

		//ロケーションの場合.
		if( GetUnlockMessageLocationType( quest.cn ) == true )
		{
			string location = GetUnlockMessageLocationByQuest( quest.cn );

			// isVissible selects the appearance wording instead of the unlock wording.
			string textBase = ( isVissible == false ? "アンロックされました。" : "出現しました。" );

			return string.Format( "{0}で\r\n{1}\r\n{2}", location, quest_cn, textBase );
		}

		//相関図の場合.
		string location2 = GetUnlockMessageLocationByQuest( quest.cn );
		string text = ( isVissible == false ? "から体験\r\nできるようになりました。" : "に追加されました。" );

		// Here location2 is the correlation template, filled with the quest kind and the closing
		// phrase.
		return string.Format( location2, quest_cn, text );
	}

	static string GetUnlockMessageEquipQuest( int cn )
	{
		// These phrase helpers ignore their argument and return a fixed phrase.
		return "装備品シナリオが";
	}
	
	static string GetUnlockMessageKizunaQuest( int cn )
	{
		return "絆シナリオが";
	}
	
	static string GetUnlockMessageMainQuest( int questCn )
	{
		return "メインシナリオが";
	}
	
	static string GetUnlockMessageSideQuest( int questCn )
	{
		return "外伝シナリオが";
	}
	
	static string GetUnlockMessageEventQuest( int questCn )
	{
		return "イベントが";
	}

	public static string GetUnlockMessageAbility( Master.CharaInfo chara, Master.AbilityInfo ability, int oldFriendly, int newFriendly )
	{
		// Returns null when either level is missing or both are equal. Otherwise the wording
		// follows the direction of affection and of ability level separately.
		var before = ability.GetAbilityLevel( oldFriendly );
		var after = ability.GetAbilityLevel( newFriendly );

		if( before == null || after == null || before == after )
		{
			return null;
		}

		return string.Format( "{0}の好感度{1}により、\r\n{2}の\r\nアビリティ「{3}」の、\r\nレベルが{4}しました。", 
		                     chara.name, (oldFriendly < newFriendly ? "上昇" : "低下"), chara.name, before.name, (before.level < after.level ? "アップ" : "ダウン" ) );
	}

	public static string GetUnlockMessageLocationArea( Master.AreaInfo info )
	{
		// The area name is shown only when the area is unlocked.
		if( info != null && IsUnlock( info.unlock_cn ) )
		{
			return info.name + "で\r\n新たなロケーションが\r\n出現しました！";
		}
		return "未踏の地で\r\n新たなロケーションが\r\n出現しました！";
	}

	public class ItemInfo
	{
		/// <summary>
		/// Item id and amount from one acquisition. Batch lists keep the response order, which the
		/// OR checks use.
		/// </summary>
		public int cn;
		public int count;
		
		public ItemInfo( int _cn, int _count )
		{
			cn = _cn;
			count = _count;
		}
	}
}
