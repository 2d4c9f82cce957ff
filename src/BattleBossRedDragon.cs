/*
 * Runs the red dragon boss with the same idle-then-attack loop and slowed death sequence as
 * BattleBoss, but it picks among three fixed attacks instead of data-driven ones. Each attack
 * plays a motion and spawns a collision prefab from Resources with damage scaled from base attack.
 * It also sets the lock time and schedules a matching effect. Part 0 of BattleBossPartsRedDragon
 * calls SetDead, which destroys every part in m_parts; this class never fills that array.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Master;

public class BattleBossRedDragon : BattleEnemy
{
	public BossModel m_bossModel;
	public float m_idleWait;
	public float m_attackWait;			// アタック後のウェイト
	public SWaveEnemy m_waveEnemyData;
	public BattleBossPartsRedDragon[] m_parts;

	/// <summary>
	/// Awake applies the defaults and the first 4-second idle on instantiation.
	/// </summary>
	private void Awake()
	{
		Init ();
	}

	/// <summary>
	/// Defaults, of which only m_baseAtk is replaced by SetParamFromWave; it also caches BattleMain
	/// for ExecDead.
	/// </summary>
	public void SetParam()
	{
		m_param.m_name = string.Empty;
		m_param.m_charaId = 10;
		m_param.m_enemyType = EEnemyType.eTYPE_BOSS;
		m_param.m_weapon = EEquipmentType.eNONE;
		m_param.m_moveSpeed = 0f;
		m_param.m_hp = 2000;
		m_param.m_maxHp = 2000;
		m_param.m_lv = 1;
		m_param.m_baseAtk = 50;
		m_param.m_baseDef = 1;
		m_param.m_attackRange = 4f;
		m_param.m_attackSpan = 1.5f;	
		m_param.m_attackDamageTime = 1f;

		m_battleMain = GameObject.FindObjectOfType<BattleMain>();
	}

	// Update is called once per frame
	void Update () 
	{
		AttackSpanUpdate();
		// Only eINIT, eIDLE, eATTACK and eDEAD do work; other states just wait.
		switch( m_state )
		{
		case EState.eINIT:
			m_state = EState.eIDLE;
			break;
		case EState.eSTART:
			break;
		case EState.eJUMPIN:
			break;
		case EState.eIDLE:			// アイドル待機
			if( m_idleWait >= 0 )
			{
				m_idleWait -= Time.deltaTime;
			}
			else
			{
				m_state = EState.eATTACK;
			}
			break;
		case EState.eMOVE:
			break;
		case EState.eATTACK:		// 攻撃
			ExecAttack();
			break;
		case EState.eDAMAGE:
			break;
		case EState.eKNOCK_BACK:	// ノックバック
			break;
		case EState.eSTAN:
			break;
		case EState.eDEAD:			// 死亡開始
			ExecDead();
			break;
		case EState.eEND:			// 死亡終了
			break;
		}

		CheckOnGround();
	}

	public override void Init()
	{
		SetParam();
		m_idleWait = 4f;
	}

	public void SetType( EEnemyType type )
	{
		m_param.m_enemyType = type;
	}

	// 攻撃処理
	public virtual void ExecAttack()
	{
		// Starts an attack when none is pending and m_bAttackWait is clear; in eWAIT it counts
		// m_attackWait down, then resets to a 4-second idle.
		switch( m_attackState )
		{
		case EAttackState.eNONE :
			if( !m_bAttackWait )			 
			{
				SetAttack();
			}
			break;
		case EAttackState.eWAIT :
			if( m_attackWait <= 0 )
			{
				m_attackState = EAttackState.eNONE;
				m_idleWait = 4f;
				m_state = EState.eIDLE;	
			}
			else
			{
				m_attackWait -= Time.deltaTime;
			}
			break;
		case EAttackState.eATTACKING :
			break;
		}      
	}

	// 死亡処理
	private void ExecDead()
	{
		// eINIT slows time to 0.3 and moves to eEND. The 2-second wait runs on scaled deltaTime,
		// about 6.7 real seconds, before the enemy list is cleared and BattleMain goes to eWIN.
		switch(m_deadState)
		{
		case EDeadState.eNONE :
			break;
		case EDeadState.eINIT :
			Time.timeScale = 0.3f;
			m_deadState = EDeadState.eEND;
			break;
		case EDeadState.eMOVE :
			break;
		case EDeadState.eEND :
			if( m_deadWait >= 2f )
			{
				m_battleMain.m_enemyArray.Clear();
				m_battleMain.SetState(BattleMain.EState.eWIN);
				SetState(EState.eEND);	

			}
			else
			{
				m_deadWait += Time.deltaTime;
			}
			break;
		}
	}

	// スタン状態か
	public bool IsStan()
	{
		return m_state == EState.eSTAN;
	}

	// ノックバック中か
	public bool IsKnockBack()
	{
		return m_state == EState.eKNOCK_BACK;
	}

	// ライフゲージの設定
	public void SetLifeGauge( BattleLifeGauge gauge )
	{
		m_lifeGauge = gauge;
		m_lifeGauge.gameObject.SetActive( false );
	}

	// ステータス設定
	public override void SetState(EState state, bool force = false)
	{
		// Any state change cancels the attack sub-state; force is not read.
		m_attackState = EAttackState.eNONE;
		m_state = state;
	}

	// 死んでいるか
	public bool IsDead()
	{
		bool ret = false;
		if( m_state == EState.eDEAD || m_state == EState.eEND )
		{
			ret = true;
		}
		return ret;
	}

	public void SetLifeGaugeActive( bool active )
	{
		m_lifeGauge.gameObject.SetActive( active );
	}

	// デバッグ処理
	public void DebugDead()
	{
		BattleCharacter.SDamageInfo sDamageInfo = new BattleCharacter.SDamageInfo();
		sDamageInfo.damage = 5000;
		sDamageInfo.effectType = EHitEffectType.eNONE;
		sDamageInfo.knockBack = false;
		sDamageInfo.stan = 0;
		sDamageInfo.type = BattleCharacter.EDamageType.ePLAYER;
		sDamageInfo.atkType = EAttackType.eSLASH;
		sDamageInfo.critical = false;
		OnDamage( sDamageInfo );
	}

	// 攻撃
	void SetAttack()
	{
		// Integer Range excludes the upper bound, so rand is 0, 1 or 2 with equal chance.
		int rand = UnityEngine.Random.Range( 0, 3 );
		m_attackDamageFrame = 0f;
		m_attackFrame = 0f;
		m_bAttackWait = true;
		m_attackState = EAttackState.eWAIT;

		switch( rand )
		{
		case 0:
			m_bossModel.SetMotion( BossModel.ECharaMotion.eATTACK_0, true, 0.5f );
			GameObject obj = GameObject.Instantiate( Resources.Load("Battle/Collision/AtkCol_Boss_8160_000") ) as GameObject;
			BossAttackCollision1 script = obj.GetComponent<BossAttackCollision1>();
			if( script )
			{
				// Truncated base attack times the rate: 50 × 0.7 gives 35.
				script.m_damage = (int)(m_param.m_baseAtk * 0.7f);
			}
			// This attack locks the boss for 4.5 seconds, and its effect fires 2 seconds in.
			m_attackWait = 0 + 4.5f;
			StartCoroutine( EffectCreate(EBattleEffect.eREDDRAGON_ATK1, 0 + 2f) );
			break;
		case 1:
			m_bossModel.SetMotion( BossModel.ECharaMotion.eATTACK_1, true, 0.5f );
			GameObject obj2 = GameObject.Instantiate( Resources.Load("Battle/Collision/AtkCol_Boss_8160_001") ) as GameObject;
			BossAttackCollision1 script2 = obj2.GetComponent<BossAttackCollision1>();
			if( script2 )
			{
				script2.m_damage = (int)(m_param.m_baseAtk * 0.5f);
			}
			// This attack locks for 7.5 seconds, with its effect at 4.5 seconds.
			m_attackWait = 0.5f + 7f;
			StartCoroutine( EffectCreate(EBattleEffect.eREDDRAGON_ATK2, 0.5f + 4f) );
			break;
		case 2:
			m_bossModel.SetMotion( BossModel.ECharaMotion.eATTACK_2, true, 0.5f );
			GameObject obj3 = GameObject.Instantiate( Resources.Load("Battle/Collision/AtkCol_Boss_8160_002") ) as GameObject;
			BossAttackCollision1 script3 = obj3.GetComponent<BossAttackCollision1>();
			if( script3 )
			{
				script3.m_damage = (int)(m_param.m_baseAtk * 1f);
			}
			// This attack locks for 7 seconds, with its effect at 3.5 seconds.
			m_attackWait = 0.5f + 6.5f;
			StartCoroutine( EffectCreate(EBattleEffect.eREDDRAGON_ATK3, 0.5f + 3f) );
			break;
		}
	}

	/// <summary>
	/// The delay runs on scaled time, so a lowered Time.timeScale stretches it.
	/// </summary>
	private IEnumerator EffectCreate(EBattleEffect effect, float time)
	{
		yield return new WaitForSeconds( time );
		GameEffectManager.Instance.CreateEffect( effect, null );
	}

	// ボス死亡
	public void SetDead()
	{
		// IsDead blocks repeat calls, and Unity's bool check skips parts already destroyed.
		if( !IsDead() )
		{
			m_bossModel.SetMotion( BossModel.ECharaMotion.eDOWN, false, 0f );
			SetState(BattleCharacter.EState.eDEAD);
			
			foreach( BattleBossPartsRedDragon part in m_parts )
			{
				if( part && part.gameObject )
				{
					GameObject.Destroy( part.gameObject );
				}
			}

		}
	}

	/// <summary>
	/// Copies only base attack, and only when both the enemy and level lookups succeed.
	/// </summary>
	public void SetParamFromWave( SWaveEnemy info )
	{
		m_waveEnemyData = info;
		EnemyInfo enemyInfo = MasterData.Enemy.Find( m_waveEnemyData.m_enemyId );
		if( enemyInfo != null )
		{
			EnemyLevel lvInfo = enemyInfo.GetLevelInfo( m_waveEnemyData.m_lv );
			if ( lvInfo != null )
			{
				m_param.m_baseAtk = lvInfo.atk;
			}
		}
		
	}
	
}
