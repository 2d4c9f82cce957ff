/*
 * Shows a map spot as either an enemy quest marker with its AP cost or a treasure marker, judged
 * by comparing the location's quest and treasure lists with the player's cleared quests and
 * collected treasures. StatusUpdate colours the spot, and for enabled or visible spots calls
 * SetVissibleInfo, which keeps the first playable quest found through InitEnemyInfo and
 * SetEnemyInfo in m_iQuestID. A tap passes the tutorial, movement and present-limit checks, then
 * moves the piece. MovePieceEnd then starts the stored quest or requests the first uncollected
 * treasure, whose response GetTreasure shows in an item box. SetRepopQuest forces a quest onto an
 * open spot and sets m_bRepop so taps still go through.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class FieldMap_Spot : FieldMap_ObjectBase
{
	public GameObject  m_goEnemy;
	public UILabel     m_sUseAP;
	public UISprite    m_sNormalSpot;
	public UISprite    m_sPresent;

	/// <summary>
	/// -1 means no quest is chosen; MovePieceEnd treats any value not above zero as a treasure
	/// spot.
	/// </summary>
	private int        m_iQuestID = -1;
	/// <summary>
	/// Set only by SetRepopQuest; lets OnTap continue even when IsEnableMove returns false.
	/// </summary>
	private bool       m_bRepop = false;

		public GameObject	m_goEnemyStrong;
		public GameObject	m_goEnemyRaid;
		public UILabel		m_sUseAPStrong;
		public UISprite		m_sFreeSpot;
	
	//初期化
	public override void Init()
	{
		m_goEnemy.SetActive( false );
		// The strong and raid enemy objects may be left unassigned, hence the null checks;
		// m_goEnemy and m_sPresent are dereferenced directly.
		if( m_goEnemyStrong != null )
		{
			m_goEnemyStrong.SetActive( false );
		}
		if( m_goEnemyRaid   != null )
		{
			m_goEnemyRaid.SetActive( false );
		}
		m_sPresent.gameObject.SetActive( false );

		base.Init();
	}

	//状態変化
	public override void StatusUpdate()
	{
		base.StatusUpdate();
		if( m_location == null )
		{
			// Without a location there are no quest or treasure lists to read, so the markers are
			// left as they are.
			return;
		}

		if( m_status == EStatus.eENABLE )
		{
			m_sNormalSpot.color = Color.white;
			m_bUnlock = true;
			SetVissibleInfo();
		}
		else 
		{
			m_goEnemy.SetActive( false );
			m_sPresent.gameObject.SetActive( false );
			// A locked spot is greyed and its markers hidden, but a visible one turns them back on
			// through SetVissibleInfo, since SetEnemyInfo re-enables the enemy.
			m_sNormalSpot.color = Color.gray;
			if( m_status == EStatus.eVISSIBLE )
			{
				SetVissibleInfo();
			}
		}
	}

	//可視範囲の時に表示する情報
	public void SetVissibleInfo()
	{
		InitEnemyInfo();
		if( IsTreasure() )
		{
			m_sPresent.gameObject.SetActive( true );
		}
	}

	//敵情報の初期化
	public void InitEnemyInfo()
	{
		// Stops at the first quest SetEnemyInfo accepts, so the AP label and m_iQuestID follow the
		// list order.
		foreach( CatalogNo cat in m_location.quest )
		{
			if( true == SetEnemyInfo( cat.cn ) )
			{
				break;
			}
		}
	}

	//敵情報のみを初期化
	public bool SetEnemyInfo(int questCn, bool bForce = false)
	{
		// Returns true only when the quest exists, is playable or forced, has at least one
		// scenario, and that first scenario's battle exists.
		Master.QuestList questInfo = MasterData.Quest.Find(questCn);
		if (questInfo != null)
		{
			if( true == bForce ||
				true == IsPlayableQuest( questInfo ) )
			{
				if (0 < questInfo.scenario.Length)
				{
					// The id is stored before the battle lookup, so a missing battle returns false
					// but leaves this quest recorded.
					m_iQuestID = questInfo.cn;
					Master.BattleInfo battle = MasterData.Quest.FindBattle(questInfo.scenario[0].battle);
					if (battle == null)
					{
						return false;
					}
					// APの消費数
					m_sUseAP.text = battle.ap.ToString();

					// 敵表示アクティブ
					EnemyActive(true);

					return true;
				}
			}
		}
		return false;
	}

	//spot有効化のチェック
	public override bool IsOpen()
	{
		//お宝があったら
		if( IsTreasure() == true )
		{
			return false;
		}
		//クエストがあったら
		if( IsQuest() == true )
		{
			return false;
		}
		// True means nothing is left to do here, with every treasure collected and every quest
		// cleared; IsEnableMove and IsRepopTarget rely on this sense.
		return true;
	}

	//お宝があるか？
	public bool IsTreasure()
	{
		if( m_location.treasure == null )
		{
			return false;
		}

		foreach( CatalogNo cat in m_location.treasure )
		{
			// Copied to a local so the lambda captures this iteration's value.
			CatalogNo target = cat;
			// A treasure is pending when the player has no entry with the same cn and a positive
			// count; an entry with count 0 still counts as pending.
			if( GameStateManager.Treasure.list.Find(x => (target.cn == x.cn && 0 < x.count)) == null )
			{
				return true;
			}
		}
		return false;
	}

	//クエストがあるか？
	public bool IsQuest()
	{
		if( m_location.quest == null )
		{
			return false;
		}
		
		foreach( CatalogNo cat in m_location.quest )
		{
			CatalogNo target = cat;
			// A quest is pending when no entry with the same cn has a positive clear value.
			if( GameStateManager.Quest.list.Find(x => (target.cn == x.cn && 0 < x.clear)) == null )
			{
				return true;
			}
		}
		return false;
	}

	//タップ
	public override void OnTap()
	{
		//タップ出来ないなら終了
		if( ( FieldTutorialManager.m_instance != null ) &&
		    ( false == FieldTutorialManager.m_instance.TapLocation( m_iLocationID ) ) )
		{
			// While a tutorial is running, it can refuse taps on this location.
			return;
		}
		// With this debug flag, the last quest in the list is forced into m_iQuestID and the
		// movement check is skipped.
		if (DebugSatatus.GetState(DebugSatatus.EType.eIGNORE_QUEST_ERR))
		{
			//クエストエラー無視のデバッグ設定
			//本当はないクエストを発行してるかもしれないので
			//このデバッグ機能は使わないようにしてください
			foreach (CatalogNo cat in m_location.quest)
			{
				m_iQuestID = cat.cn;
			}
		}
		else if( IsEnableMove() == false && m_bRepop == false )
		{
			// A locked spot, or one with nothing pending, ignores taps unless a repop quest has
			// been set.
			return;
		}
		
		// The piece moves only if the present-limit callback returns something other than cancel.
		GameStateManager.CheckCreatePresentLimitPopup(
			(EAction act) =>
			{
				//戻る
				if( EAction.eCANCEL == act )
				{
					return;
				}
				//移動はエラーないのでここで呼ぶ
				MovePiece( MovePieceEnd );
			});
	}

	//ピース移動が終わったらコール
	private void MovePieceEnd()
	{
		// A stored quest takes priority over treasure on arrival.
		if( 0 < m_iQuestID )
		{
			if (null != FieldMapManager.m_instance)
			{
				FieldMapManager.m_instance.ForceQuest(m_iQuestID);
			}
		}
		else
		{
			if( m_location.treasure != null )
			{
				foreach( CatalogNo cat in m_location.treasure )
				{
					CatalogNo target = cat;
					if( GameStateManager.Treasure.list.Find(x => (target.cn == x.cn && 0 < x.count)) == null )
					{
						// Only the first uncollected treasure is requested per arrival; the
						// response comes back through GetTreasure.
						NetworkManager.GetTreasure( cat.cn,GetTreasure );
						break;
					}
				}
			}
		}	
	}

	//アイテムGETイベント
	public void GetTreasure(EAction act)
	{
		// Any api status other than 1 returns early and leaves the present marker shown.
		if( 1 != GameStateManager.ResData.api.status )
		{
			return;
		}

		if( FieldTutorialManager.m_instance != null )
		{
			FieldTutorialManager.m_instance.OpenTreasure( m_iLocationID );
		}
		m_sPresent.gameObject.SetActive(false);

		EDropGrade grade = EDropGrade.eSILVER;
		//アイテム
		if( GameStateManager.ResData.get.item    != null &&
		    0 < GameStateManager.ResData.get.item.Count )
		{
			// Only the first non-empty category is shown, checked in the order item, equipment,
			// material, modifier, and only its first entry; equipment passes a count of 0.
			ResponseGet.GetItemInfo item = GameStateManager.ResData.get.item[0];
			FieldMapManager.m_instance.ItemBoxOpen( grade,EGetType.eITEM,item.cn, item.count, false, this );
		}
		//装備
		else if( GameStateManager.ResData.get.equip  != null &&
		         0 < GameStateManager.ResData.get.equip.Count )
		{
			ResponseGet.GetEquipInfo item = GameStateManager.ResData.get.equip[0];
			FieldMapManager.m_instance.ItemBoxOpen( grade, EGetType.eEQUIP, item.cn,0,false, this );
		}
		//素材
		else if( GameStateManager.ResData.get.material  != null &&
		         0 < GameStateManager.ResData.get.material.Count )
		{
			ResponseGet.GetMaterialInfo item = GameStateManager.ResData.get.material[0];
			FieldMapManager.m_instance.ItemBoxOpen( grade, EGetType.eMATERIAL, item.cn, item.count, false, this );
		}
		//装飾品
		else if( GameStateManager.ResData.get.modifier  != null &&
		         0 < GameStateManager.ResData.get.modifier.Count )
		{
			ResponseGet.GetModifierInfo item = GameStateManager.ResData.get.modifier[0];
			FieldMapManager.m_instance.ItemBoxOpen( grade, EGetType.eMODIFIER,item.cn,item.count,false, this );
		}
	}

	//有効な動きかどうか
	public override bool IsEnableMove()
	{
		// Movable only when unlocked and some treasure or quest is still pending.
		return m_bUnlock && !IsOpen();
	}

	//敵有効化
	public void EnemyActive(bool bEnable)
	{
		m_goEnemy.SetActive(bEnable);
	}

	//敵削除
	public IEnumerator EnemyDelete()
	{
		StartAnim();
		// Starts the tween, then waits 0.7 s so a coroutine caller resumes after the removal
		// animation.
		yield return new WaitForSeconds( 0.7f );
	}

	//撃破された
	public  void Defeat()
	{
		// Invoke finds the method by name, so renaming StartAnim would silently stop this delayed
		// call.
		Invoke( "StartAnim",1.5f );
	}
	public void StartAnim()
	{
		// Needs a UITweenReset on this same GameObject.
		UITweenReset tweenReset = gameObject.GetComponent<UITweenReset>();
		tweenReset.ResetTweenForward();
	}

	//取得
	public override EObjType GetObjType()
	{
		return EObjType.eSPOT;
	}

	//リポップの移動対象になるかどうか
	public override bool IsRepopTarget()
	{
		// Only enabled spots with nothing pending can take a repop quest.
		if( m_status != EStatus.eENABLE )
		{
			return false;
		}

		//クエストがあったら
		if( false == IsOpen() )
		{
			return false;
		}
		return true;
	}

	//リポップの設定
	public override void SetRepopQuest( int questCn )
	{
		Debug.Log( string.Format( "repop:loc={0},quest={1}",
		                          m_iLocationID.ToString(),
		                          questCn.ToString() )
			);
		// bForce skips IsPlayableQuest, so a quest that fails that check can still be placed here.
		SetEnemyInfo( questCn, true );
		//リポップ設定
		m_bRepop = true;
	}
}
