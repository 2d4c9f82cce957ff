/*
 * Adds and removes heal-target markers as player characters pass through a left-flick or up-flick
 * area. While a collider tagged "BattleChara" stays inside, the player is added once to the
 * owner's matching flick list, but only if they suit the heal type. When the player is already in
 * the other direction's list, the marker from that list is reused and switched to the combined
 * left-up type, so each target shows one marker. On exit the entry is removed, and the marker is
 * either handed back to the other list's type or destroyed. Adding a target sets the base class's
 * wait flag, which makes later stays return at once.
 */
using UnityEngine;
using System.Collections.Generic;

//==============================================================================
//ヒール可能色表示判定用クラス
//==============================================================================
public class BattleHealAreaCol : BattleTargetAreaCol
{
	//回復の種類
	public enum EHealType
	{
		eHEAL,				//通常回復
		eREVIVAL,			//蘇生
		eBUFF,				//バフ
	}
	/// <summary>
	/// Decides who counts as a target. Revival takes only dead players, heal and buff take only
	/// living ones, and a left-flick heal also skips players at full HP.
	/// </summary>
	public EHealType		m_healType;

	public void OnTriggerStay(Collider other)
	{
		// While the wait flag is set, stays are ignored. Without this check, one player standing
		// in the area would be tested again every physics step.
		if( true == m_bWait )
		{
			return;
		}
		
		if( true == other.CompareTag( "BattleChara" ) )
		{
			BattlePlayer player = other.GetComponent<BattlePlayer>();

			if( EAreaType.eFLICK_L == m_type )
			{
				//既に左フリックで登録したキャラクターなら何もしない
				foreach( FlickTargetInfo info in m_chara.m_flickLeftList )
				{
					if( info.target == player )
					{
						return;
					}
				}
				
				// Revival only adds players who are dead.
				if( m_healType == EHealType.eREVIVAL )
				{
					//蘇生でなおかつキャラクターが戦闘不能じゃないならおかしくなるので何もしない
					if( false == player.IsDead() )
					{
						return;
					}
				}
				else if( m_healType == EHealType.eHEAL )
				{
					if( true == player.IsDead() )
					{
						return;
					}
					// This full-HP check exists only for left flicks. The up-flick branch accepts
					// living players at full HP.
					if( player.IsHpMax() )
					{
						return;
					}
				}
				else if( m_healType == EHealType.eBUFF )
				{
					if( true == player.IsDead() )
					{
						return;
					}
				}

				//同じターゲットに複数個のマーカーが設置されないようにする（左上の場合もあるのでここで処理）
				//上フリックキャラリストで検索
				bool findChara = false;
				FlickTargetInfo buf = new FlickTargetInfo();
				// The player may already be a target of the up flick. If so, their existing marker
				// is shared below instead of spawning a second one.
				foreach( FlickTargetInfo info in m_chara.m_flickUpList )
				{
					if( info.target == player )
					{
						buf = info;
						findChara = true;
						break;
					}
				}
				
				//ターゲットマーカー生成
				FlickTargetInfo inst = new FlickTargetInfo();
				inst.target = player;
				if( false == findChara )
				{
					GameObject obj = BattleTargetEnemyUI.Spawn( player.gameObject , EElement.eNONE , BattleTargetEnemyUI.ETargetType.eFLICK_L );
					inst.marker = obj.GetComponent<BattleTargetEnemyUI>();
				}
				else
				{
					// If the found entry has no marker, inst.marker stays unset and the entry is
					// still added.
					if( null != buf.marker )
					{
						BattleTargetEnemyUI ui = buf.marker;
						ui.UpdateType( BattleTargetEnemyUI.ETargetType.eFLICK_LU );
						inst.marker = ui;
					}
				}
				// Both lists now hold this player with the same marker object, which is why
				// OnTriggerExit checks the other list before it destroys anything.
				m_chara.m_flickLeftList.Add( inst );

				m_bWait = true;
				// Sets the wait value to 0.5 together with the flag. Both belong to the base
				// class, which handles the wait from here.
				m_wait = 0.5f;
			}
			else	//上
			{
				//既に上フリックで登録したキャラクターなら何もしない
				foreach( FlickTargetInfo info in m_chara.m_flickUpList )
				{
					if( info.target == player )
					{
						return;
					}
				}
				
				if( m_healType == EHealType.eREVIVAL )
				{
					//蘇生でなおかつキャラクターが戦闘不能じゃないならおかしくなるので何もしない
					if( false == player.IsDead() )
					{
						return;
					}
				}
				else if( m_healType == EHealType.eHEAL )
				{
					if( true == player.IsDead() )
					{
						return;
					}
				}
				else if( m_healType == EHealType.eBUFF )
				{
					if( true == player.IsDead() )
					{
						return;
					}
				}

				//同じターゲットに複数個のマーカーが設置されないようにする（左上の場合もあるのでここで処理）
				//左フリックキャラリストで検索
				bool findChara = false;
				FlickTargetInfo buf = new FlickTargetInfo();
				// This mirrors the left branch: if a left-flick entry exists, its marker is reused
				// and turned into the left-up type.
				foreach( FlickTargetInfo info in m_chara.m_flickLeftList )
				{
					if( info.target == player )
					{
						buf = info;
						findChara = true;
						break;
					}
				}
				
				//ターゲットマーカー生成
				FlickTargetInfo inst = new FlickTargetInfo();
				inst.target = player;
				if( false == findChara )
				{
					GameObject obj = BattleTargetEnemyUI.Spawn( player.gameObject , EElement.eNONE , BattleTargetEnemyUI.ETargetType.eFLICK_U );
					inst.marker = obj.GetComponent<BattleTargetEnemyUI>();
				}
				else
				{
					if( null != buf.marker )
					{
						BattleTargetEnemyUI ui = buf.marker;
						ui.UpdateType( BattleTargetEnemyUI.ETargetType.eFLICK_LU );
						inst.marker = ui;
					}
				}
				m_chara.m_flickUpList.Add( inst );
				
				m_bWait = true;
				m_wait = 0.5f;
			}
		}
	}
	
	public void OnTriggerExit(Collider other)
	{
		// Read before the tag check, so it is only used when the tag matches.
		BattlePlayer backup = other.GetComponent<BattlePlayer>();
		bool findChara = false;
		if( true == other.CompareTag( "BattleChara" ) )
		{
			if( EAreaType.eFLICK_L == m_type )
			{
				// If the up list still holds this player, the shared marker goes back to the
				// up-only type and must not be destroyed.
				foreach( FlickTargetInfo info in m_chara.m_flickUpList )
				{
					if( info.target == backup )
					{
						info.marker.UpdateType( BattleTargetEnemyUI.ETargetType.eFLICK_U );
						findChara = true;
						break;
					}
				}
				foreach( FlickTargetInfo info in m_chara.m_flickLeftList )
				{
					if( info.target == backup )
					{
						if( false == findChara )
						{
							Destroy( info.marker.gameObject );
						}
						// Removing inside the foreach is followed straight away by break, so the
						// loop never continues over the changed list.
						m_chara.m_flickLeftList.Remove( info );
						break;
					}
				}
			}
			else	//EUP
			{
				foreach( FlickTargetInfo info in m_chara.m_flickLeftList )
				{
					if( info.target == backup )
					{
						// The same handover in the other direction: a left-list entry keeps the
						// marker, which goes back to the left-only type.
						info.marker.UpdateType( BattleTargetEnemyUI.ETargetType.eFLICK_L );
						findChara = true;
						break;
					}
				}
				foreach( FlickTargetInfo info in m_chara.m_flickUpList )
				{
					if( info.target == backup )
					{
						if( false == findChara )
						{
							Destroy( info.marker.gameObject );
						}
						m_chara.m_flickUpList.Remove( info );
						break;
					}
				}
			}
		}
	}
}
