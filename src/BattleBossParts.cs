/*
 * Drives one damageable, targetable piece of a BattleBoss. Setup fills stats first from defaults
 * and then from the boss's per-part wave data. It also builds a life gauge and a target cursor
 * that follow the part, and adds the part to BattleMain's enemy list. Update pins the piece to its
 * parent and disables its cursor, collider and search while the boss attacks. OnDamage lowers hp;
 * at zero, part 0 kills the whole boss while other ids only break their own model, and the piece
 * may roll an item drop before removing itself.
 */
using System;
using UnityEngine;
using Master;

// パーツそのものの動作を制御してる
public class BattleBossParts : BattleEnemy
{
	public Transform m_parent;
	public float m_fixOffsetZ;
	public float m_offsetY;
	public BattleBoss m_boss;
	public int m_partId;
	bool m_bInited;
	GameObject m_targetObj;
	public SphereCollider m_collider;
	public bool m_bMainTarget;
	public Vector3 m_gaugePos;
	public Vector3 m_targetPos;
	
	public void Setup()
	{
		m_param.m_name = string.Empty;
		m_param.m_charaId = 10;
		m_param.m_enemyType = EEnemyType.eTYPE_BOSS;
		m_param.m_weapon = EEquipmentType.eNONE;
		m_param.m_moveSpeed = 0f;
		// Part 0 is the core whose death ends the boss, so it gets 3000 hp against 500;
		// SetWaveParam may replace both.
		if( m_partId != 0 )
		{
			m_param.m_hp = 500;
			m_param.m_maxHp = 500;
		}
		else
		{
			m_param.m_hp = 3000;
			m_param.m_maxHp = 3000;
		}
		m_param.m_lv = 1;
		m_param.m_baseAtk = 20;
		m_param.m_baseDef = 1;
		m_param.m_attackRange = 4f;
		m_param.m_attackSpan = 1.5f;	
		m_param.m_attackDamageTime = 1f;

		SetWaveParam();

		GameObject gaugeResource = Instantiate(Resources.Load("Battle/hp_gage_parts")) as GameObject;
		BattleLifeGauge gauge = gaugeResource.GetComponent<BattleLifeGauge>();
		// The gauge starts full; SetLifeGauge hides it until Update sees the battle reach eMAIN.
		gauge.Init( m_param.m_hp, m_param.m_hp, 1 );
		SetLifeGauge( gauge );

		// The main target gets a 0.9-scale cursor; other parts get a 0.7 cursor and a gauge
		// squeezed to half width.
		if( m_bMainTarget )
		{
			// ターゲットカーソル
			m_targetObj = Instantiate(Resources.Load("Battle/targ00")) as GameObject;
			FollowUIManager.Regist( this.gameObject, gaugeResource, m_gaugePos, 0 );
			FollowUIManager.Regist( this.gameObject, m_targetObj, m_targetPos, 0 );
			m_targetObj.transform.localScale = new Vector3( 0.9f, 0.9f, 0.9f );
		}
		else
		{
			m_targetObj = Instantiate(Resources.Load("Battle/targ01")) as GameObject;
			FollowUIManager.Regist( this.gameObject, gaugeResource, m_gaugePos, 0 );
			FollowUIManager.Regist( this.gameObject, m_targetObj, m_targetPos, 0 );
			m_targetObj.transform.localScale = new Vector3( 0.7f, 0.7f, 0.7f );
			gaugeResource.transform.localScale = new Vector3( 0.5f, 1f, 1f );
		}
		m_targetObj.SetActive( false );

		m_battleMain = GameObject.FindObjectOfType<BattleMain>();
		// Setup must run before Update, which reads m_battleMain and m_targetObj assigned here.
		m_battleMain.m_enemyArray.Add( this );
	}	

	void Update()
	{
		if( !m_bInited )
		{				
			if( m_battleMain.m_state == BattleMain.EState.eMAIN )
			{
				SetLifeGaugeActive(true);
				m_targetObj.SetActive( true );
				m_bInited = true;
			}
		}
		else
		{
			// While the boss is in eATTACK this part cannot be hit or searched; both come back the
			// frame it leaves that state.
			if( m_boss.m_state == BattleCharacter.EState.eATTACK ) 
			{
				m_targetObj.SetActive( false );
				m_collider.enabled = false;
				SetSearchEnable(false);
			}
			else
			{
				m_targetObj.SetActive( true );
				m_collider.enabled = true;
				SetSearchEnable(true);
			}
		}

		// Takes the parent's x, the parent's y plus m_offsetY and a fixed z, overwriting any other
		// movement every frame.
		Vector3 trans = m_parent.position;
		trans.z = m_fixOffsetZ;
		trans.y += m_offsetY;
		this.transform.position = trans;

		CheckOnGround();
	}

	public override int OnDamage(object value)
	{
		if( IsDead() )
		{
			return 0;
		}

		if( m_battleMain.IsNoDamageState() ) { return 0; }

		SDamageInfo info = (SDamageInfo)value;

		bool critical = false;
		int damage = CalcDamage( info, out critical );

		// Compares the first attack element with this part's main defence element; here it only
		// affects the damage number shown.
		EElementCompatible compatible = BattleDefine.GetElementCompatible( info.element[0].m_element, GetDefElement( EElementPriority.eMAIN ) );
		BattleEleDamageNumber.Spawn( gameObject, -damage, critical, info.element[0].m_element, compatible );
		if( m_lifeGauge )
		{
			m_lifeGauge.Add( -damage );
		}
		m_param.m_hp -= damage;
		if( m_param.m_hp <= 0 )
		{
			if( m_partId == 0 )
			{
				m_boss.SetDead();
				m_battleMain.m_battleStats.DefeatEnemyNum++;
				m_battleMain.m_battleStats.AddDefeatEnemyInfo( m_param.m_charaId );
			}
			else
			{
				m_boss.DestroyParts( m_partId );
				GameEffectManager.Instance.CreateEffect(EBattleEffect.eBOSS_PART_DESTROY, new Vector3( transform.position.x, transform.position.y + 0.25f, transform.position.z - 0.75f ) );
			}
			// Destroy is deferred to the end of the frame, so the drop roll and cleanup below
			// still run.
			GameObject.Destroy( gameObject );
			// Drops are capped at four per battle; after the increment, DropItemNum - 1 is the
			// slot index 0 to 3.
			if( m_dropProb > 0 && m_battleMain.DropItemNum < 4 )
			{
					int rand = UnityEngine.Random.Range(0, 100);
					// With base 20, one living player adding 5 and a boost of 1.5: 25 × 1.5 = 37.5
					// truncates to 37, so rand 0 to 36 drops.
					int prob = m_dropProb;
					// アビリティ効果を加算
					foreach( BattlePlayer player in m_battleMain.m_playerArray )
					{
						if( !player.IsDead() )
						{
							prob += player.AbilityEffectDropProbUp(this);
						}
					}
					prob += m_battleMain.LeaderAbilityEffectDropProbUp();
					// リーダーアビリティ効果で確率を増加
					if( m_battleMain.DropBoostRate > 1f ) { prob = (int)(prob * m_battleMain.DropBoostRate); }
					if( rand < prob )
					{
						m_battleMain.DropItemNum++;
						BattleDropItem.DropItem(transform.position, Camera.main, m_uiCamera, m_dropGrade, m_waveId, m_fwdId, m_battleMain.DropItemNum - 1);
						m_battleMain.m_resultParam.DropItem[m_battleMain.DropItemNum - 1] = m_dropGrade;
						DropTreasureInfo info2 = new DropTreasureInfo();
						info2.wave_no = m_waveId;
						info2.forward_no = m_fwdId;
						m_battleMain.m_drop.Add(info2);
					}
			}
			m_targetObj.SetActive( false );
			m_collider.enabled = false;
			SetSearchEnable(false);

			m_lifeGauge.gameObject.SetActive( false );
		}

		if( info.effectType != EHitEffectType.eNONE )
		{
			EBattleEffect effectno = BattleDefine.GetHitEffect( info.effectType, info.element[0].m_element );
			GameEffectManager.Instance.CreateEffect( effectno, new Vector3( transform.position.x, transform.position.y + 0.25f, transform.position.z - 0.75f ) );

		}

		// ヒット時のSEを再生する
		if( info.hitSe != ESEWpnKind.eNONE )
		{
			Sound_Manager.SE.PlaySE( info.hitSe );
		}

		// Returns the incoming raw damage, not the computed amount.
		return info.damage;
	}

	public void SetWaveParam()
	{
		// Enemy id 0 means this part has no wave data and keeps Setup's defaults; otherwise the
		// master lookups are used without null checks.
		if( m_boss.m_waveEnemyPartsData[m_partId].m_enemyId != 0 )
		{
			EnemyInfo enemyInfo
					= MasterData.Enemy.Find( m_boss.m_waveEnemyPartsData[m_partId].m_enemyId );
			EnemyLevel lvInfo
					= enemyInfo.GetLevelInfo( m_boss.m_waveEnemyPartsData[m_partId].m_lv );

			m_param.m_charaId = m_boss.m_waveEnemyPartsData[m_partId].m_enemyId;

			m_param.m_maxHp = lvInfo.hp;
			m_param.m_hp = m_param.m_maxHp;
			m_param.m_lv = m_boss.m_waveEnemyPartsData[m_partId].m_lv;
			m_param.m_speciesType = (ESpeciesType)enemyInfo.species.type;
			m_param.m_detailType = (EEnemyDetailType)enemyInfo.species.kind;
			m_param.m_baseAtk = lvInfo.atk;
			EEquipmentType type = GameUtil.EquipTypeToEquipmentType( (EEquipType)enemyInfo.attack.type );
			// A part with no weapon fights as near and strike; otherwise the attack type and
			// battle style come from the equip master.
			if( type == EEquipmentType.eNONE )
			{
				m_param.m_battleStyle = EBattleStyle.eNEAR;
				m_param.m_atkType = EAttackType.eSTRIKE;
			}
			else
			{
				EquipType equipType = MasterData.Equip.FindType( enemyInfo.attack.type );
				m_param.m_atkType = (EAttackType)equipType.attribute;
				m_param.m_battleStyle = BattleDefine.GetBattleStyleType( type );
			}
			m_param.m_shield = enemyInfo.defence.type == 1001 ? true : false;
			m_param.m_baseDef = lvInfo.def;

			// Only element slots with data at this level are overwritten.
			for( int i = 0; i < (int)EElementPriority.eNUM; i++ )
			{
				EnemyElementInfo info = enemyInfo.defence.GetElementInfo( (EElementPriority)i, m_param.m_lv );
				if( info != null )
				{
					m_param.m_defElement[i].m_element = (EElement)info.cn;
					m_param.m_defElement[i].m_power = info.power;
				}
			}

			SetWaveInfo( m_boss.m_waveEnemyPartsData[m_partId] );
		}
	}

}
