/*
 * Runs a boss enemy as a timed loop driven by Update: after a 4-second idle it enters attack,
 * where SetAttack rolls a weighted attack from m_bossInfo, spawns that attack's collision prefab
 * and effect, and waits attackWait seconds before idling again. The boss body takes no damage; the
 * BattleBossParts children collected in Init hold the hit points. When the core part dies it calls
 * SetDead, which destroys every part and starts a slowed death sequence that declares the battle
 * won. DestroyParts hides a part's model, and SetAttack reads that to swap attacks that need the
 * part. SetBossInfo must run before the first attack, since SetAttack reads m_bossInfo.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Master;

public class BattleBoss : BattleEnemy
{
	public BossModel m_bossModel;
	public float m_idleWait;
	public float m_attackWait;			// アタック後のウェイト
	public SWaveEnemy m_waveEnemyData;
	public BattleBossParts[] m_parts;
	/// <summary>
	/// Indexed by part id through SetPartsParamFromWave, and BattleBossParts.SetWaveParam reads its
	/// own slot, so the entry must be set before that part's Setup runs; an id of 3 or more throws
	/// IndexOutOfRangeException.
	/// </summary>
	public SWaveEnemy[] m_waveEnemyPartsData = new SWaveEnemy[3];
	public BossEnemyInfo m_bossInfo;

	/// <summary>
	/// Awake runs on instantiation, so the defaults, the parts list and the first idle wait exist
	/// before later calls such as SetParamFromWave.
	/// </summary>
	private void Awake()
	{
		Init ();
	}

	/// <summary>
	/// Hides the part model instead of destroying it, so SetAttack can still test its activeSelf
	/// and switch to an override attack; an empty slot fails Unity's bool check and is skipped.
	/// </summary>
	public void DestroyParts(int id)
	{
		if( m_bossModel.m_partModel[id] )
		{
			m_bossModel.m_partModel[id].SetActive(false);
		}
	}

	public void SetBossInfo(BossEnemyInfo info)
	{
		m_bossInfo = info;
	}

	/// <summary>
	/// Fixed defaults, of which only m_baseAtk is later replaced by SetParamFromWave; it also
	/// caches BattleMain, which ExecDead needs.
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
		// Only eINIT, eIDLE, eATTACK and eDEAD do work here; the other states just hold.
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
			// Counts down until the timer goes below zero, so with m_idleWait at 4 the boss idles
			// just over 4 seconds of scaled time before attacking.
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

	/// <summary>
	/// Always reports 0 damage; hits are handled by the BattleBossParts children.
	/// </summary>
	public override int OnDamage(object value)
	{
		return 0;
	}

	public override void Init()
	{
		SetParam();
		// SetAttack indexes this array by linkPartId, and SetDead destroys these objects.
		m_parts = GetComponentsInChildren<BattleBossParts>();
		m_idleWait = 4f;
	}

	public void SetType( EEnemyType type )
	{
		m_param.m_enemyType = type;
	}

	void OnDestroy()
	{
	}

	// 攻撃処理
	public virtual void ExecAttack()
	{
		// eNONE starts an attack only once m_bAttackWait is false; SetAttack moves to eWAIT, where
		// m_attackWait counts down before the boss returns to a fresh 4-second idle.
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
		// eINIT sets the game's time scale to 0.3 and jumps to eEND. m_deadWait grows by scaled
		// deltaTime, so reaching 2 takes about 2 / 0.3 ≈ 6.7 real seconds. After that the enemy
		// list is cleared, BattleMain is set to eWIN and the boss parks in eEND.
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
		// Every state change drops any attack sub-state back to eNONE; the force flag is not read.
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
		// Weighted pick: rand is 0 to 99 and each prob takes a slice of that range. With probs 30,
		// 50, 20 and rand 45: 45 < 30 fails (sum becomes 30), then 45 < 80 succeeds, so atkId is
		// 1. If rand falls past every slice, atkId stays 0.
		int rand = UnityEngine.Random.Range( 0, 100 );
		int sum = 0;
		int atkId = 0;
		for( int i = 0; i < m_bossInfo.m_attackProb.Length; i++ )
		{
			if( rand < sum + m_bossInfo.m_attackProb[i].prob )
			{
				atkId = i;
				break;
			}
			sum += m_bossInfo.m_attackProb[i].prob;
		}
		Debug.LogWarning("AtkId : " + atkId + "  " + rand);

		if( atkId > m_bossInfo.m_attackProb.Length )
		{
			Debug.LogWarning("AtkId Over : " + atkId);
			atkId = 0;
		}
		// An attack tied to a part whose model DestroyParts has hidden is replaced by its
		// overrideAtkId; the override is not checked again.
		if( m_bossInfo.m_attackProb[atkId].linkPart )
		{
			int partId = m_bossInfo.m_attackProb[atkId].linkPartId;
			if( m_bossModel.m_partModel[partId] )
			{
				if( !m_bossModel.m_partModel[partId].activeSelf )
				{
					Debug.LogWarning("OverrideAtkId : " + atkId + "→" + m_bossInfo.m_attackProb[atkId].overrideAtkId);
					atkId = m_bossInfo.m_attackProb[atkId].overrideAtkId;
				}
			}
		}

		BossEnemyInfo.BossAttackInfo info = m_bossInfo.m_attackInfo[atkId];

		// motionId is added to eATTACK_0, so attack motions are taken as consecutive values from
		// there.
		m_bossModel.SetMotion( BossModel.ECharaMotion.eATTACK_0 + info.motionId, true, 0.5f );
		GameObject obj = GameObject.Instantiate( AssetBundleManager.Get("battle/boss/" + info.collisionName)[0] as GameObject ) as GameObject;
		obj.transform.position += info.collisionPos;
		BossAttackCollision1 script = obj.GetComponent<BossAttackCollision1>();
		if( script )
		{
			// Damage is base attack times the rate, truncated: 50 × 1.5 gives 75.
			script.m_damage = (int)(m_param.m_baseAtk * info.damageRate);
			script.SetParts(m_parts[m_bossInfo.m_attackProb[atkId].linkPartId]);
			script.SetAilmentInfo(info.ailment, info.ailmentPow);
			script.SetElementInfo(info.element, info.elementPow);
			script.SetStan(info.stanPow);
			script.SetKnockBack(info.knockBack);
		}

		// Arms the eWAIT countdown in ExecAttack, and m_bAttackWait keeps eNONE from starting
		// another attack at once.
		m_attackWait = info.attackWait;
		m_attackDamageFrame = 0f;
		m_attackFrame = 0f;
		m_bAttackWait = true;
		m_attackState = EAttackState.eWAIT;

		if( !string.IsNullOrEmpty( info.effectName ) )
		{
			StartCoroutine( EffectCreate(info.effectName, info.effectWait) );
		}
		
	}

	/// <summary>
	/// WaitForSeconds runs on scaled time, so a lowered Time.timeScale stretches this delay.
	/// </summary>
	private IEnumerator EffectCreate(string effectName, float time)
	{
		yield return new WaitForSeconds( time );
		GameEffectManager.Instance.CreateBossEffect( effectName, null );
	}

	// ボス死亡
	public void SetDead()
	{
		// IsDead stops this from running twice. Unity's bool check skips parts that are already
		// destroyed, such as broken ones.
		if( !IsDead() )
		{
			m_bossModel.SetMotion( BossModel.ECharaMotion.eDOWN, false, 0f );
			SetState(BattleCharacter.EState.eDEAD);

			foreach( BattleBossParts part in m_parts )
			{
				if( part && part.gameObject )
				{
					GameObject.Destroy( part.gameObject );
				}
			}
		}
	}

	/// <summary>
	/// Only base attack comes from master data, and only when both the enemy and its level entry
	/// are found; otherwise the default of 50 stays.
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
	
	public void SetPartsParamFromWave( int id, SWaveEnemy info )
	{
		m_waveEnemyPartsData[id] = info;
	}
}
