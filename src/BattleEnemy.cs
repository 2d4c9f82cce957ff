/*
 * Implements an enemy fighter on a battle grid of three rows of eight cells. Damage arrives
 * through OnDamage, which gets a number from CalcDamage, applies it to m_param and the life gauge,
 * and then moves the enemy into damage, knockback, stun or dead states. Each frame, Update runs
 * the inherited attack timer, calls Execute on the state object in m_enemyState that matches
 * m_state, and then updates the target, ground and ailment timers. Init reads m_param to build the
 * model, the weapons and the shield HP, so values passed to SetParam before Init are the ones it
 * uses. The trigger callbacks pick a player as m_targetEnemy, and SetState clears that target
 * whenever the new state is not attack.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 敵キャラクター
/// </summary>
public class BattleEnemy : BattleCharacter
{
	public EnemyModel					m_enemyModel;			// 敵モデル
	public BattleFreezeModel			m_freezeModel;			// 状態異常：凍結モデル

	/// <summary>
	/// State objects indexed by the int value of BattleCharacter.EState. Awake sizes the array to
	/// 20, and Update skips any slot left null.
	/// </summary>
	public BattleEnemyStateBase[]		m_enemyState;			// 状態
	public Vector3						m_knockBackPos;			// ノックバック先の座標
	/// <summary>
	/// Pushed back along -x by this much when a killing blow has no knockback flag.
	/// </summary>
	public float						m_deadBackDistance;		// ダメージで死亡した場合のノックバックの距離
	/// <summary>
	/// Subtracted from x on a non-lethal knockback, unless the enemy already stands at x &lt;= -2.
	/// </summary>
	public float						m_knockBackDistance;		// ノックバックの距離
	/// <summary>
	/// Used instead of m_deadBackDistance when the killing blow carries knockback.
	/// </summary>
	public float						m_deadknockBackDistance;	// ダメージで死亡した場合のノックバックの距離
	/// <summary>
	/// Set by knockback hits and cleared in OnTriggerEnter when another enemy is touched.
	/// </summary>
	public bool							m_bKnockBack;				// ノックバック中か

	public float						m_deadWait;					// 死亡待機

	protected EnemySpawn				m_spawn;

	public BattleLifeGauge				m_lifeGauge;				// ライフゲージ
	private GameObject					m_lastEnemyUI;				// ラストエネミーUI

	/// <summary>
	/// Set in OnTriggerEnter together with clearing m_bKnockBack when another enemy blocks the
	/// knockback.
	/// </summary>
	public bool							m_bCancelKnockBack;			// 味方キャラとの接触でノックバックをキャンセルした

	public BattleEnemyParam				m_param;					// パラメータ
	public Camera						m_uiCamera;					// UICamera

	public int							m_dropProb;					// ドロップ発生確率
	public EDropGrade					m_dropGrade;				// ドロップグレード
	/// <summary>
	/// m_waveId and m_fwdId identify this enemy to EnemySpawn.SetDead when it dies.
	/// </summary>
	public int							m_waveId;					// ウェーブ番号
	public int							m_fwdId;					// フォワード番号

	/// <summary>
	/// Any value other than eNORMAL or eNONE marks a waiting enemy. SetMoveToAssignArea also uses
	/// the numeric value minus one as a column index.
	/// </summary>
	public EEnemyAssign 				m_assign = EEnemyAssign.eNORMAL;	//配置

	/// <summary>
	/// Seconds during which no other enemy has been alive. It resets to zero whenever one is alive.
	/// </summary>
	private float						m_assignTime;

	public EDamageType					m_deadReason;				// 死亡原因

	/// <summary>
	/// Only read back through IsSearchEnable and written through SetSearchEnable.
	/// </summary>
	bool								m_searchEnable = true;		// ターゲット索敵が有効か

	private EDir						m_dir;

	// アサインを持っているかどうか
	public bool IsAssign()
	{
		// eNORMAL and eNONE both count as having no assignment.
		if( m_assign == EEnemyAssign.eNORMAL || m_assign == EEnemyAssign.eNONE ){ return false; }
		return true;
	}

	// 状態1つをセットアップ
	public void SetupBattleState( BattleCharacter.EState state, BattleEnemyStateBase battleState )
	{
		// Stores the state object in its slot before calling Init, so Init can reach this enemy.
		// (int)state must be below the array length of 20.
		m_enemyState[( int )state] = battleState;
		m_enemyState[( int )state].Init( this );
	}

	// アウェイク
	void Awake ()
	{
		// A default parameter object, so fields can be read before SetParam replaces it.
		m_param	= new BattleEnemyParam();

		m_uiCamera = GameObject.Find("root_30_battle/Camera").GetComponent<Camera>();
		// 状態を初期化
		m_enemyState = new BattleEnemyStateBase[20];

		// Every ailment timer starts at zero, so UpdateStatusAilmentRemain begins from a known
		// value.
		for( int i = 0; i < m_statusAilmentRemain.Length; i++ )
		{
			m_statusAilmentRemain[i] = 0.0f;
		}
	}

	// ステート設定
	private void SetupState()
	{
		BattleEnemyStateFactory.SetupEnemyState( this );
	}

	// パラメータ設定
	public void SetParam( BattleEnemyParam param )
	{
		// Attack power, span and damage frame come from the parameters. For the weapon-carrying
		// species listed in IsWeaponEquip, span and frame are then replaced by the entry in
		// BattlePlayer's weapon table at the weapon's enum index.
		m_param			= param;
		m_attackPower	= param.m_baseAtk;
		m_charaType		= EBattleCharaType.eENEMY;
		m_attackSpan	= param.m_attackSpan;
		m_attackFrame	= param.m_attackDamageTime;

		if( IsWeaponEquip(m_param.m_detailType) && m_param.m_weapon != EEquipmentType.eNONE )
		{
			m_attackSpan	= BattlePlayer.scWeaponInfo[(int)m_param.m_weapon].attackSpan;
			m_attackFrame	= BattlePlayer.scWeaponInfo[(int)m_param.m_weapon].damageFrameA;
		}
	}

	// ウェーブ情報登録
	public void SetWaveInfo( SWaveEnemy info )
	{
		// Copies the spawn data this enemy needs later: the drop settings, the wave and forward
		// numbers used on death, and the assignment that makes it wait.
		m_dropGrade				= info.m_dropGrade;
		m_fwdId					= info.m_fwdNo;
		m_waveId				= info.m_waveNo;
		m_dropProb				= info.m_dropProb;
		m_assign				= info.m_assign;
	}

//	Rigidbodyがsleep状態になると、バトルが進行しなくなるので、起こすようにする
	private void FixedUpdate ()
	{
		// rigidbody is the component shortcut, and the check skips objects that have no rigidbody.
		if( rigidbody )
		{
			rigidbody.WakeUp();
		}
	}

	// 味方のジョブの推奨装備を持っているかを確認する
	public static bool IsWeaponEquip( EEnemyDetailType type )
	{
		// Only humans, goblins, helmeted goblins and skeletons carry weapons. Every other detail
		// type returns false and takes the plain-motion path in Init.
		bool flg = false;
		switch( type )
		{
		case EEnemyDetailType.eHUMAN		:
		case EEnemyDetailType.eGOBLIN		:
		case EEnemyDetailType.eGOBLIN_MET	:
		case EEnemyDetailType.eSKELETON		:
			flg = true;
			break;
		}
		return flg;
	}

// 更新
	void Update ()
	{
		// 攻撃間隔更新
		AttackSpanUpdate();

		// The state object for the current state drives movement and attacking. States with no
		// object registered do nothing this frame.
		if( m_enemyState[(int)m_state] != null )
		{
			// ステートを実行
			m_enemyState[(int)m_state].Execute();
		}

		UpdateTargetStatus();

		CheckOnGround();

		UpdateStatusAilmentRemain();

		UpdateAlimentDamage();

		// 待機エネミーの場合
		if( IsAssign() )
		{
			// Stays true only if no other enemy in the list is alive. Null entries and this enemy
			// are skipped, so a list holding only this enemy also leaves it true.
			bool isReturn = true;
			// 全てのエネミーの生存状態を確認し
			foreach( BattleEnemy chara in m_battleMain.m_enemyArray )
			{
				// 対象がnullの場合は次のもの
				if( chara == null ){ continue; }
				// 自身の場合は次のもの
				if( chara == this ){ continue; }
				
				// 対象の敵が生存している場合は
				if( chara.IsDead() == false )
				{
					// ループを抜ける
					isReturn = false;
					break;
				}
			}
			// アサインされた敵が全て死んでいる場合は
			if( isReturn )
			{
				// 待機エネミー以外が生存しているか
				m_assignTime += Time.deltaTime;
				// The waiting enemy must be the only survivor for 2 continuous seconds, about 120
				// frames at 60 fps. It then becomes eNORMAL, IsAssign turns false, and this check
				// stops running.
				if( m_assignTime >= 2.0f )
				{
					m_assign = EEnemyAssign.eNORMAL;
					Debug.Log("AssignChange");
				}
			}else{
				// 一体でも生存している場合はカウントしない
				m_assignTime = 0.0f;
			}
		}
	}	

// 関数ここから
	public void DamageShield( int damage, SDamageInfo info, bool force = false )
	{
		// damage arrives negative, because OnDamage passes -damage, so AddShieldHp lowers the
		// shield HP. Only near-style hits, or a forced call, reach the shield. Breaking it clears
		// m_bEquipShield, so the break effect, sound and ShieldBreakNum count happen once.
		if( m_bEquipShield )
		{
			if( info.battleStyle==EBattleStyle.eNEAR || force )
			{
				m_param.AddShieldHp( damage );

				if( m_param.GetShieldHp() <= 0 )
				{
					m_bEquipShield	= false;
					m_enemyModel.DispShield(false);
					SetEffect( EBattleEffect.eSHIELD_BREAK, 0.5f, -1.0f, false );
					
					// SE 盾の破壊
					Sound_Manager.SE.PlaySE( ESEActKind.eSHIELD_BREAK );
					
					// バトル結果情報保存（盾破壊数加算）
					m_battleMain.m_battleStats.ShieldBreakNum++;
				}
			}
		}
	}

	// ダメージ処理
	public override	int OnDamage( object value )
	{
		// Dead enemies, a battle-wide no-damage state and enemies still landing all take no damage
		// and return 0.
		if( IsDead() )
		{
			return 0;
		}
		
		if( m_battleMain.IsNoDamageState() )
		{
			return 0;
		}
		
		// ゲーム開始時にあたり判定が有ることを確認したため
		// 飛来中のあたり判定をなしにしました
		if( IsState(EState.eJUMPIN) )
		{
			return 0;
		}
		
		// キャストする
		SDamageInfo info = ( SDamageInfo )value;
		
		// Set by CalcDamage to pick the critical style of the damage number.
		bool bCritical;
		// ダメージを算出
		int damage = CalcDamage( info, out bCritical );
		// 属性相性を取得
		EElementCompatible comp = BattleDefine.GetElementCompatible( info.element[0].m_element, GetDefElement(EElementPriority.eMAIN) );
		// A strong match of the first attack element against the main defence element counts as a
		// weak-point hit in the battle stats.
		if( comp == EElementCompatible.eSTRONG )
		{
			Debug.Log( "Comp : " + comp + " " + info.element[0].m_element +"→"+ GetDefElement(EElementPriority.eMAIN) );
			m_battleMain.m_battleStats.WeakPointAttack++;
		}

		// ダイレクト攻撃のカウント
		if( info.type == EDamageType.ePLAYER_DIRECT )
		{
			m_battleMain.m_battleStats.DirectAttackCount++;
		}

		// ダメージ数字を作成
		BattleEleDamageNumber.Spawn( gameObject, -damage, bCritical, info.element[0].m_element, comp );
		// ダメージ振動
		if( m_enemyModel ){ m_enemyModel.SetShake( 0.3f ); }
		// Both the body model and the freeze model shake, so the shake is visible while the enemy
		// is frozen.
		if( m_freezeModel ){ m_freezeModel.SetShake( 0.3f ); }

		// 状態異常になる
		if( info.ailment != null )
		{
			// 状態異常を受ける
			foreach( BattleAilmentInfo ailmentInfo in info.ailment )
			{
				// Each ailment in the hit is rolled on its own. A success records the ailment id
				// and also id 0, which keeps a running total of all ailments.
				if( LotAilment(ailmentInfo) )
				{
					SetStatusAilment( ailmentInfo.m_ailment );
					m_battleMain.m_battleStats.AddConditionInfo((int)ailmentInfo.m_ailment);
					// 状態異常回数の情報も加算する
					m_battleMain.m_battleStats.AddConditionInfo(0);
				}
			}
		}

		// ライフゲージを減らす
		if( m_lifeGauge ){ m_lifeGauge.Add( -damage ); }
		// 体力を管理する
		m_param.m_hp -= damage;
		
		// シールドHPを管理
		DamageShield( -damage, info );
		


		// スタン状態ではなければ加算
		if( IsStan() == false )
		{
			// Stun builds only while not stunned. Reaching 100 is checked below for hits that
			// neither kill nor knock back, and for hits taken mid-attack.
			m_stan += info.stan;
		}

		// 死亡処理
		if( m_param.m_hp <= 0 )
		{
			// Death clears ailments and the stun effect, plays the down motion and sets a
			// knockback target further along -x. The distance depends on whether the blow had
			// knockback.
			RemoveAilment();
			DeleteStanEffect();
			// 倒された状態にする
			m_enemyModel.SetMotion( EnemyModel.ECharaMotion.eDOWN );

			m_knockBackPos = transform.position;
			if( info.knockBack == false )
			{
				m_knockBackPos.x += -m_deadBackDistance;
			}else{
				// ダメージで死亡した場合のノックバック
				m_knockBackPos.x += -m_deadknockBackDistance;
				m_bKnockBack = true;
				SetKnockBackEffect();
			}
			// Kept so other code can tell how this enemy died.
			m_deadReason = info.type;
			
			// Tells the spawner which wave slot is now empty, then counts the kill in the battle
			// stats.
			m_spawn.SetDead( m_waveId, m_fwdId );

			// バトル結果情報保存（敵撃破数加算）
			m_battleMain.m_battleStats.DefeatEnemyNum++;
			m_battleMain.m_battleStats.AddDefeatEnemyInfo(m_param.m_charaId);
			
			// The eDEAD state also makes IsDead true, so later hits return 0 at the top of this
			// method.
			SetState( EState.eDEAD );

		}else{
			// ノックバック　もしくは　攻撃アニメーション状態ではない場合
			if( m_attackState != EAttackState.eATTACKING )
			{
				// Hits that land mid-attack never cause knockback or damage motion, and only stun
				// can interrupt the attack. Otherwise knockback takes priority, then stun, then a
				// plain damage state.
				if( info.knockBack )
				{
					m_knockBackPos = transform.position;
					// 画面座標0の位置にいる場合はノックバックしない
					// 機能はまだあるので、さらに画面座標の有効化がとれていないため、エラー回避のためにしています
					if( transform.position.x <= -2.0f )
					{
						m_knockBackPos.x = m_knockBackPos.x;
					}else{
						// Knockback target is the current x minus m_knockBackDistance. The branch
						// above leaves x unchanged at x <= -2.
						m_knockBackPos.x += -m_knockBackDistance;
					}
					m_enemyModel.SetMotion( EnemyModel.ECharaMotion.eDAMAGE );
					m_bKnockBack = true;
					SetKnockBackEffect();
					SetState( EState.eKNOCK_BACK );
					
					// Direct player hits that knock back reset the stored stun to 0 and set
					// m_stanWait to 1000.
					if( info.type == EDamageType.ePLAYER_DIRECT )
					{
						// スタン処理
						m_stanWait	= 1000;
						m_stan		= 0;
					}
				}
				else
				{
					// スタン値
					if( m_stan >= 100 )
					{
						// At 100 or more stun the enemy becomes stunned instead of entering the
						// damage state.
						SetStanStatus();
					}
					// スタン状態なら
					else if( IsStan() )
					{
						// ウェイト時間をリセット
						m_damageWait = 0.0f;
						// ダメージ状態へ
						m_knockBackPos = transform.position;
					}
					else
					{
						// Restarts the damage wait and stores the current position as the
						// knockback origin before entering eDAMAGE.
						m_damageWait = 0.0f;

						// ノックバック演出だと見た目が戻らないので、ダメージ中に判定してたので、ノックバック直前で判定を行います。
						m_knockBackPos = transform.position;
						
						m_enemyModel.SetMotion( EnemyModel.ECharaMotion.eDAMAGE );
						SetState( EState.eDAMAGE );
					}
				}
			}else{
				// スタン値
				if( m_stan >= 100 )
				{
					SetStanStatus();
				}
			}
		}

		// The hit effect depends on both the effect type and the first attack element.
		if( info.effectType != EHitEffectType.eNONE )
		{
			SetEffect( BattleDefine.GetHitEffect(info.effectType, info.element[0].m_element), 0.25f, -0.75f, false );
		}

		// 命中SE
		if( info.hitSe != ESEWpnKind.eNONE ){ Sound_Manager.SE.PlaySE( info.hitSe ); }

		// Returns the value from CalcDamage, which is never below 1 once a hit gets past the early
		// checks.
		return damage;
	}

	// ダメージ計算
	// 攻撃属性、物理属性、属性一致、スタイル
	protected int CalcDamage( SDamageInfo info, out bool isCritical )
	{
		// Raw damage is attack minus defence and can be negative. For example, attack 50 against
		// defence 80 gives -30.
		float def		= m_param.m_baseDef;
		float criticalDef = def;
		float damage	= info.damage - def;
		
		// Frozen targets take 1.2 times the damage. This is applied before the floor below, so -30
		// becomes -36.
		if( IsAilementStatus( EStatusAilment.eFROZEN ) )
		{
			damage *= 1.2f;
		}

		// 武器種族毎ダメージ補正
		if( m_param.m_damageRateSet )
		{
			// Species-specific rate for the attacker's equipment type, used only when
			// m_damageRateSet is set.
			damage *= m_param.GetDamageRate( info.atkEquip );
		}

		// Kept only for the log output below.
		float originDamage = damage;
		
		// 水増しダメージ定数
		float kMimicRate = 0.3f;
		float adjDamage = 0;
		
		// Enemy level minus attacker level, so a positive value means the enemy is higher.
		int levelDiff = m_param.m_lv - info.lv;
		// The floor adjDamage is the attack times a rate chosen by level gap, truncated. It
		// replaces damage only when defence covers it and damage is not above it. With attack 50,
		// defence 80 and rate 0.3: adj is 15, 80 >= 15 and -36 <= 15, so damage becomes 15.
		if( levelDiff >= MasterBattleData.BattleDataInfo.m_damageSecTop )	// レベル差がトップ補正レベル差以上
		{
			kMimicRate = MasterBattleData.BattleDataInfo.m_damageSecTopRate;
			adjDamage = (int)( info.damage * kMimicRate );

			if((criticalDef >= adjDamage ) && ( damage <= adjDamage ))
			{
				damage = adjDamage;
			}
		}
		else if( levelDiff <= MasterBattleData.BattleDataInfo.m_damageSecUnder )	// レベル差がアンダー補正レベル差以下
		{
			kMimicRate = MasterBattleData.BattleDataInfo.m_damageSecUnderRate;
			adjDamage = (int)( info.damage * kMimicRate );

			if((criticalDef >= adjDamage ) && ( damage <= adjDamage ))
			{
				damage = adjDamage;
			}
		}
		else	// レベル差がアンダー　〜　トップ補正レベル差の間
		{
			// Between the two limits the rate is blended by level gap. With limits -5 and 5 and a
			// gap of 0, InverseLerp gives 0.5, and the result lies halfway between the under and
			// top rates.
			float subTime = Mathf.InverseLerp( MasterBattleData.BattleDataInfo.m_damageSecUnder, MasterBattleData.BattleDataInfo.m_damageSecTop, levelDiff );
			
			kMimicRate = Mathf.Lerp( MasterBattleData.BattleDataInfo.m_damageSecUnderRate, MasterBattleData.BattleDataInfo.m_damageSecTopRate , subTime );
			adjDamage = (int)( info.damage * kMimicRate );

			if( (criticalDef >= adjDamage ) && ( damage <= adjDamage ) )
			{
				damage = adjDamage;
			}
		}

		// 属性の相性によって補正値を修正する
		EElementCompatible comp = BattleDefine.GetElementCompatible(info.element[0].m_element, GetDefElement(EElementPriority.eMAIN) );
		// Element multiplier, using the over-threshold table when the defence element power is
		// high (see CalcElementCompatible).
		float compVal			= CalcElementCompatible( comp, info );

		// 技倍率を計算( 攻撃力 - 防御力 ) * 技倍率
		float skillDamage	= damage * info.atkTypeRate;

		// スタイル補正（ベスト、グッド、なし）
		EBattleStyle atkStyle	= info.battleStyle;
		// The style multiplier and the style comparison both come from the attacker's and the
		// enemy's attack types and battle styles.
		EBattleStyle defStyle	= m_param.m_battleStyle;;
		float styleVal		= BattleDefine.GetStyleAtkRate( info.atkType, atkStyle, m_param.m_atkType, defStyle );
		BattleDefine.EStyleComp styleComp = BattleDefine.GetStyleAtkComp( info.atkType, atkStyle, m_param.m_atkType, defStyle );
		
		// GOOD and BEST style matches only add an effect per attack element. The multiplier itself
		// is styleVal.
		if( styleComp == BattleDefine.EStyleComp.eGOOD )
		{
			// スタイル補正と属性一致補正
			SetEffect( BattleDefine.scStyleElementEffect[(int)info.element[0].m_element], 0.5f, -1.0f, false );
		}
		else if( styleComp == BattleDefine.EStyleComp.eBEST )
		{
			SetEffect( BattleDefine.scStyleElementEffect_L[(int)info.element[0].m_element], 0.5f, -1.0f, false );
		}

		// クリティカル計算
		float crtVal	= 1.0f;
		isCritical		= false;
		// Critical needs the hit's flag, a player attached to the hit, and that player's
		// CheckCritical to pass.
		if( info.critical && (bool)info.player && info.player.CheckCritical( this, info ) )
		{
			crtVal		= 1.2f;
			isCritical	= true;
		}
		
		// 値を求める
		float value		= (((int)damage + skillDamage) * styleVal * compVal * crtVal);
		
		// 盾装備時の補正
		float shieldRate = 1.0f;
		// Floored damage plus skill bonus, times style, element and critical. With damage 15 and
		// skill rate 1.5, that is 15 + 22.5 = 37.5, and an element value of 1.2 gives 45.
		if( m_bEquipShield )
		{
			// 魔法・銃
			if( info.atkType == EAttackType.eSHOOTING || info.atkType == EAttackType.eMAGIC )
			{
				// A shield changes damage only for shooting and magic attacks, using a rate from
				// the shield master table.
				shieldRate = MasterShieldData.GetShieldDamageRate( 90000 ); 
				SetEffect( EBattleEffect.eSHIELD_GUARD, 0.25f, -1.0f, false );
			}
		}
		
		// Truncated before the shield rate, then truncated again on return. With 45 and a rate of
		// 0.5 the result is 22.
		float finalDamage	= (int)value * shieldRate;

		// 最低ダメージ保障
		if( finalDamage <= 1 ){ finalDamage = 1; }

		// Writes every intermediate value of the calculation to the log as a warning.
		Debug.LogWarning( "Damage Enemy: " + (int)finalDamage + 
		"\n[攻撃力] " + info.damage + 
		"\n[防御力] " + def + 
		"\n[元ダメージ] " + originDamage + 
		"\n[レベル差] " + levelDiff + " 攻撃側 : " + info.lv + " 防御側 : " + m_param.m_lv + 
		"\n[保障]  割合 : " + kMimicRate + " 保障値 " + (int)adjDamage + 
		"\n[保障後ダメージ] " + damage + 
		"\n[技ボーナス] " + skillDamage + 
		"\n[攻撃属性] " + info.element[0].m_element +" 属性値 "+ info.element[0].m_power +
		"\n[防御属性] " + GetDefElement(EElementPriority.eMAIN) +" 属性値 "+ m_param.m_defElement[0].m_power +
		"\n[属性相性] " + comp + " 補正値 " + compVal + 
		"\n[攻撃側スタイル] " + atkStyle + 
		"\n[攻撃側物理属性] " + info.atkType + 
		"\n[防御側スタイル] " + defStyle + 
		"\n[防御側物理属性] " + m_param.m_atkType + 
		"\n[スタイル相性]  補正値 " + styleVal +
		"\n[クリティカル補正]  補正値 " + crtVal + 
		"\n[ダメージ期待値] " + (int)value + 
		"\n[盾補正]  補正値 " + shieldRate +
		"\n[最終ダメージ] " + (int)finalDamage + 
		"\n" );

		return (int)finalDamage;
	}

	// スタン状態にする（各キャラで変更する場合があるのでここでします）
	protected override void SetStanStatus()
	{
		// The base class applies the stun, and this override adds the enemy's daunted motion.
		base.SetStanStatus();

		// スタン状態モーション処理
		m_enemyModel.SetMotion( EnemyModel.ECharaMotion.eDAUNTED );
	}


	// 初期化
	public override void Init()
	{
		// Finds the body model in the children, then creates a hidden freeze model that follows
		// this object. UpdateStatusAilmentRemain swaps it back to the body model when freezing
		// ends.
		m_enemyModel		= gameObject.GetComponentInChildren<EnemyModel>();
		
		GameObject obj		= (GameObject)Instantiate(Resources.Load("Battle/FreezeModel"));
		m_freezeModel		= obj.GetComponent<BattleFreezeModel>();
		obj.transform.parent = transform;
		obj.transform.localScale		= Vector3.one;
		obj.transform.localPosition		= Vector3.zero;
		obj.transform.eulerAngles		= new Vector3( 0, 150, 0 );
		
		obj.SetActive( false );

		// モデルのセットアップを行う
		m_enemyModel.SetupBody( m_param.assetId, m_param.m_size );

		// 武器を持つタイプの場合
		if( IsWeaponEquip( m_param.m_detailType ) )
		{
			if( m_param.m_weapon != EEquipmentType.eNONE )
			{
				// With no weapon name the default model for the weapon type is used, otherwise the
				// named one.
				if( string.IsNullOrEmpty( m_param.m_weaponName ) )
				{
					m_enemyModel.SetupLeftWeapon( m_param.m_weapon );
				}
				else
				{
					m_enemyModel.SetupSpecificLeftWeapon( m_param.m_weapon, m_param.m_weaponName );
				}
			}
			// Weapon-carrying types use equip motions even without a weapon.
			m_enemyModel.SetupEquipMotion();

			// ゴブリンシールドで盾を持っている場合は盾を持ち、体力ステータスを持つ
			if( m_param.m_shield )
			{
				if( string.IsNullOrEmpty( m_param.m_weaponName ) )
				{
					m_enemyModel.SetupRightWeapon();
				}
				else
				{
					m_enemyModel.SetupSpecificRightWeapon( m_param.m_shieldName );
				}
				m_bEquipShield		= true;
				// Shield HP is 30% of the current HP, truncated, so 250 HP gives a shield of 75.
				m_param.m_shieldHp	= (int)(m_param.m_hp * 0.3f );
			}
		}else{
			m_enemyModel.SetupMotion();
		}

		m_moveSpeed = m_param.m_moveSpeed;
		// Looks up the spawner object by name. OnDamage later reports this enemy's death to it.
		m_spawn = GameObject.Find("EnemySpawn").GetComponent<EnemySpawn>();
		
		// Runs last, once the model, weapon, speed and spawner are ready.
		SetupState();
	}

	// 敵のタイプを変更する場合に利用可能
	public void SetType( EEnemyType type )
	{
		m_param.m_enemyType	= type;
	}

	/// <summary>
	/// Contact with a player while landing sends that player a fixed 10-point eENEMY_KNOCKBACK hit
	/// and shows this enemy's life gauge. Contact at other times takes the player as the target if
	/// none is set. Stunned, knocked-back, frozen or dead enemies ignore players.
	/// </summary>
	public void OnTriggerEnter( Collider other )
	{
		if( other.gameObject.CompareTag( "BattleChara" ) )
		{
			if( IsStan() || IsKnockBack() ){ return; }
			// 凍結状態なら何もしない
			if( m_state == EState.eFROZEN ) { return; }
			// いずれかの状態異常中なら何もしない
			if( IsAilementStatus( EStatusAilment.eFROZEN ) ){ return; }

			if( IsDead() ){ return; }

			BattlePlayer chara	= other.gameObject.GetComponent<BattlePlayer>();
			
			if( chara.IsDead() ){ return; }

			// 着地している状態なら
			if( m_state == EState.eJUMPIN )
			{
				SDamageInfo info = new SDamageInfo();
				info.type = EDamageType.eENEMY_KNOCKBACK;
				info.damage = 10;
				info.knockBack = false;
				info.stan = 0;
				info.effectType = EHitEffectType.eNONE;
				info.atkType = m_param.m_atkType;
				info.element = m_param.GetAtkElementInfo();
				info.critical = false;
				other.SendMessage( "OnDamage", info, SendMessageOptions.DontRequireReceiver );

				m_lifeGauge.gameObject.SetActive(true);
			}
			// 味方とあたり判定した場合で別のキャラに攻撃対象が設定されていなければ
			else if( m_targetEnemy == null )
			{
				SetState( EState.eATTACK );
				// Setting m_attackFrame to the span makes the first attack come without waiting a
				// full interval.
				m_targetEnemy	= chara;

				// 初回の攻撃は、攻撃間隔を0sにし、
				m_attackFrame = m_attackSpan;
			}
			
		}else if( other.gameObject.CompareTag( "BattleEnemy" ) ){
			// ノックバック中の場合はノックバック演出をキャンセルする
			if( m_bKnockBack )
			{
				// 敵が妨害したらノックバック状態を解除（ダメージを与える必要が無くなるかもしれないので無効化）
				SDamageInfo info = new SDamageInfo();
				info.type = EDamageType.eENEMY_KNOCKBACK;
				info.damage = 10;
				info.knockBack = false;
				info.stan = 0;
				info.effectType = EHitEffectType.eNONE;
				info.atkType = EAttackType.eSTRIKE;
				info.critical = false;
				// A knocked-back enemy that touches another enemy sends it a 10-point strike and
				// stops its own knockback.
				other.gameObject.SendMessage( "OnDamage", info, SendMessageOptions.DontRequireReceiver );

				m_bCancelKnockBack	= true;
				m_bKnockBack		= false;
			}
		}
	}

	// バトラーがいるかを確認する
	void OnTriggerStay( Collider other )
	{
		// Picks up a player that was already overlapping when the target was cleared, under the
		// same guards as OnTriggerEnter but without the landing hit.
		if( other.gameObject.CompareTag( "BattleChara" ) && m_targetEnemy == null )
		{
			if( IsStan() || IsKnockBack() ){ return; }

			if( IsDead() )
			{
				return; 
			}
			// 凍結状態なら何もしない
			if( m_state == EState.eFROZEN ) { return; }
			// いずれかの状態異常中なら何もしない
			if( IsAilementStatus( EStatusAilment.eFROZEN ) ){ return; }

			BattlePlayer chara	= other.gameObject.GetComponent<BattlePlayer>();
			
			if( chara.IsDead() ){ return; }

			SetState( EState.eATTACK );
			m_targetEnemy	= chara;

			// 初回の攻撃はアイドル？
			m_attackFrame = m_attackSpan;
		}
	}

	// 味方と味方searchから抜けていった場合
	public void OnTriggerExit( Collider other )
	{
		// Only the current target leaving clears it, and only an attacking enemy falls back to
		// eSTART.
		if( other.gameObject.CompareTag( "BattleChara" ) && m_targetEnemy && other.gameObject.gameObject == m_targetEnemy.gameObject )
		{
			m_targetEnemy = null;
			// 攻撃状態になっていない場合は移動
			if( m_state == EState.eATTACK )
			{
				SetState( EState.eSTART );
			}
		}
	}
	
	// 引数のマスに移動状態にする
	public override void SetMoveToGround( BattleGround ground )
	{
		// 移動可能なマス 敵キャラクターは状態　移動の場合
		if( ground && IsStan() == false && 
			IsAilementStatus( EStatusAilment.eFROZEN ) == false &&
			IsAilementStatus( EStatusAilment.eSTONE ) == false )
		{
			// Refused for a null cell and for stunned, frozen or stoned enemies. The aim point
			// sits 0.25 below the cell, speed is reduced while slowed, and the enemy leaves its
			// current cell at once.
			SetState( EState.eMOVE );
			m_target		= ground.transform.position;
			m_target.y		-= 0.25f;
			m_enemyModel.SetMotion( EnemyModel.ECharaMotion.eGO );

			m_moveSpeed = GetMoveSpeed();
			m_targetGround	= ground;

			if( m_onGround )
			{
				m_onGround.SetOnChara( null );
				m_onGround		= null;
			}
		}
	}

	public void SetJumpIn( BattleGround ground )
	{
		// 移動可能なマス 敵キャラクターは状態　移動の場合
		if( ground )
		{
			// Unlike SetMoveToGround this skips the ailment checks. OnDamage ignores hits while in
			// this state.
			SetState( EState.eJUMPIN );
			m_target		= ground.transform.position;
			m_target.y		-= 0.25f;
			m_enemyModel.SetMotion( EnemyModel.ECharaMotion.eJUMP );

			m_targetGround	= ground;	

			if( m_onGround )
			{
				m_onGround.SetOnChara( null );
				m_onGround		= null;
			}
			
			// SE 敵の着地 ゴブリンシーフ
			if( m_param.m_speciesType == ESpeciesType.eFLY )
			{
				// Flying species play a different landing sound.
				Sound_Manager.SE.PlaySE( ESEBattleKind.eENEMY_JUMP_IN_F );
			}
			else
			{
				Sound_Manager.SE.PlaySE( ESEBattleKind.eENEMY_JUMP_IN_N );
			}
		}
	}

	// 破棄された場合、ターンリストから外す
	private void OnDestroy()
	{
		// Removes this enemy from the battle's enemy list so the waiting-enemy check in Update
		// stops seeing it.
		if( m_battleMain && m_battleMain.m_enemyArray.Count != 0 )
		{
			m_battleMain.m_enemyArray.Remove(this);
		}
	}

	// ノックバックエフェクトを作成
	private void SetKnockBackEffect()
	{
	}

	// ノックバック状態
	public bool IsKnockBack()
	{
		return m_state == EState.eKNOCK_BACK;
	}

	// ライフゲージを設定
	public void SetLifeGauge( BattleLifeGauge gauge )
	{
		m_lifeGauge			= gauge;
		// The gauge stays hidden until a landing contact in OnTriggerEnter or a call to
		// SetLifeGaugeActive.
		m_lifeGauge.gameObject.SetActive( false );
	}

	// ラストエネミーUIを設定する
	public void SetLastEnemyUI( )
	{
		m_lifeGauge.SetLastEnemy( true );
	}

	public bool UnsetLastEnemyUI()
	{
		// Returns true only when the last-enemy display was on and has just been turned off.
		if( m_lifeGauge.IsLastEnemyActive() )
		{
			m_lifeGauge.SetLastEnemy( false );
			return true;
		}
		return false;
	}

	// 端のマスか確認する
	public bool CheckEndZone()
	{
		// Maps the position to a cell: column = floor(x + 4) clamped to 0..7, and row from y
		// thresholds. x 3.2 and y 0.1 give column 7, row 1 and cell 15, the last column, so it
		// returns true.
		Vector3 pos		= transform.position;
		int line		= Mathf.FloorToInt( pos.x + 4.0f );
		int slot		= 0;
		if( pos.y >= 0.67f )			{ slot		= 0; }
		else if( pos.y >= -0.04f )		{ slot		= 1; }
		else							{ slot		= 2; }

		// 0〜7までに収める
		line			= Mathf.Clamp( line, 0, 7 );
		slot			= Mathf.Clamp( slot, 0, 2 );

		int groundId		= line + slot * 8;
		
		if( groundId == 7 || groundId == 15 || groundId == 23 )
		{
			return true;
		}
		return false;
	}

	// ステートを変更する
	public override void SetState( EState state, bool force = false )
	{
		// 攻撃状態を初期化
		m_attackState = EAttackState.eNONE;
		// Every change resets the attack state. Any state other than attack drops the target, and
		// the change itself is never refused.
		if( state != EState.eATTACK )
		{
			m_targetEnemy = null;
		}
		m_state = state;
	}

	// 死亡確認
	public bool IsDead()
	{
		bool dead = false;
		// eEND counts as dead as well as eDEAD.
		if( m_state == EState.eDEAD || m_state == EState.eEND )
		{
			dead = true;
		}
		return dead;
	}

	// ライフゲージの表示状態を変更
	public void SetLifeGaugeActive( bool active )
	{
		m_lifeGauge.gameObject.SetActive( active );
	}

	// 敵のデバッグ用死亡処理
	public void DebugDead()
	{
		BattleCharacter.SDamageInfo info = new SDamageInfo();
		// Runs a large hit through OnDamage, so the same guards, damage calculation and death
		// handling apply.
		info.damage		= 5000;
		info.effectType	= EHitEffectType.eNONE;
		info.knockBack = false;
		info.stan		= 0;
		info.type		= BattleCharacter.EDamageType.ePLAYER;
		info.atkType	= EAttackType.eSLASH;
		info.critical = false;
		OnDamage( info );
	}

	// 味方キャラの敵キャラ情報を更新
	private void UpdateTargetStatus()
	{
		if( IsDead() ){ return; }

		// ターゲット選択している場合 
		if( m_targetEnemy )
		{
			// 味方キャラで選択している対象が、死亡状態なら
			BattlePlayer targetPlayer	= m_targetEnemy.GetComponent<BattlePlayer>();
			// Returns to eSTART when the targeted player has died. SetState already clears the
			// target.
			if( targetPlayer.m_state == EState.eDEAD )
			{
				// 攻撃状態を解除
				SetState( EState.eSTART );
				// 相手を解除する
				m_targetEnemy	= null;
			}
		}
	}
	
	// 一番優先度の高い属性を求める
	public EElement GetAtkElement( EElementPriority prio )
	{
		return m_param.GetAtkElement( prio );
	}
	
	// 一番優先度の高い属性を求める
	public EElement GetDefElement( EElementPriority prio )
	{
		return m_param.GetDefElement( prio );
	}

	/// <summary>
	/// Poison never kills. With a max HP of 200 and a hypothetical rate of 0.05 the tick is 10. At
	/// 8 HP the tick becomes 7, leaving 1 HP. At 1 HP or less nothing happens.
	/// </summary>
	protected override void AlimentPoisonDamage()
	{
		// 死亡時は何もしない
		if( IsDead() )
		{
			return;
		}

		if( m_param.m_hp <= 1 )
		{
			return;
		}
		int dmg = Mathf.RoundToInt( m_param.m_maxHp * BattleDefine.scPoisonDamageRate );
		
		// 体力が0にならないように調整する
		if( m_param.m_hp - dmg <= 1 )
		{
			dmg = m_param.m_hp - 1;
			m_param.m_hp = 1;
		}else{
			m_param.m_hp -= dmg;
		}
		if( m_lifeGauge ){ m_lifeGauge.Add( -dmg ); }
		
		BattleTerrainDamageNumber.Spawn( gameObject, -dmg, BattleTerrainDamageNumber.ENumberType.ePOISON );
		SetEffect( EBattleEffect.eALIMENT_POISON, 0.5f, -1.0f, false );
	}

	protected override void AlimentBurnDamage()
	{
		// 死亡時は何もしない
		if( IsDead() )
		{
			return;
		}
		
		if( m_param.m_hp <= 1 )
		{
			return;
		}
		// Burn follows the same rule as poison with its own rate, and it also stops at 1 HP.
		int dmg = Mathf.RoundToInt( m_param.m_maxHp * BattleDefine.scBurnDamageRate );

		// 体力が0にならないように調整する
		if( m_param.m_hp - dmg <= 1 )
		{
			dmg = m_param.m_hp - 1;
			m_param.m_hp = 1;
		}else{
			m_param.m_hp -= dmg;
		}
		if( m_lifeGauge ){ m_lifeGauge.Add( -dmg ); }

		BattleTerrainDamageNumber.Spawn( gameObject, -dmg, BattleTerrainDamageNumber.ENumberType.eBURN );
		SetEffect( EBattleEffect.eALIMENT_BURN, 0.5f, -1.0f, false );
	}

	// パラメータ情報を渡す
	protected override CharaParamBase GetCharaParam()
	{
		// Gives the base class the enemy parameters for its element calculations.
		return m_param;
	}

	// ベースのダメージ情報を設定
	public void SetBaseDamageInfo( SDamageInfo info )
	{
		// Fills a damage info for this enemy's attack: attack power, level, attack type, style,
		// its single attack element and its attack ailments.
		info.type			= EDamageType.eENEMY;
		
		float baseDamage	= m_attackPower;
		
		float damage		= baseDamage;

		info.damage			= (int)damage;
		info.lv				= m_param.m_lv;
		info.atkType		= m_param.m_atkType;
		info.battleStyle	= m_param.m_battleStyle;
		info.element		= m_param.GetAtkElementInfo();	// 敵は攻撃属性が１つしかないので
		info.ailment		= m_param.m_atkAilment;
	}

	// エネミー方向を設定
	public void SetDirection( EDir dir )
	{
		// The freeze model takes its own direction enum, converted by numeric value, so it faces
		// the same way as the body.
		m_dir		= dir;
		m_enemyModel.SetDirection(dir);
		if( m_freezeModel ){ m_freezeModel.SetDirection((BattleFreezeModel.EDir)dir); }
	}

	// エネミーが見るべき方向を渡す
	public void SetDirection( GameObject target )
	{
		// 実際の画面の入力方向を算出する
		EDir orgDir		= GetDirection( target );

		m_dir			= orgDir;
		m_enemyModel.SetDirection( orgDir );
		if( m_freezeModel ){ m_freezeModel.SetDirection( (BattleFreezeModel.EDir)orgDir ); }
	}

	// ターゲットオブジェクトに方向を向ける
	public void SetDirectionToEnemy()
	{
		// 実際の画面の入力方向を算出する
		EDir orgDir		= GetDirection( m_targetEnemy.gameObject );
		
		m_dir			= orgDir;
		m_enemyModel.SetDirection( orgDir );
		if( m_freezeModel ){ m_freezeModel.SetDirection( (BattleFreezeModel.EDir)orgDir ); }
	}

	// 攻撃処理
	public int SendDamage( BattleCharacter target, SDamageInfo info )
	{
		// Dead enemies deal nothing. A failed hit check or a player avoid ability shows a miss and
		// returns 0. Otherwise the target sees this enemy in m_enemyInfo only during its OnDamage
		// call.
		int dmg			= 0;
		// 死亡している場合は与えない
		if( IsDead() )
		{
			return 0;
		}
		
		// 命中判定
		if( AttackHitCheck() == false )
		{
			BattleAttackMissUI.Spawn( target.gameObject );
			return 0;
		}

		BattlePlayer player = target.gameObject.GetComponent<BattlePlayer>();
		if( player && player.AbilityEffectAvoid(this) )
		{
			BattleAttackMissUI.Spawn( target.gameObject );
			return 0;
		}
		
		target.m_enemyInfo = this;
		dmg				= target.OnDamage( info );
		target.m_enemyInfo = null;
		return dmg;
	}

	// 攻撃対象のウェーブへ移動する
	public void SetMoveToOtherLine( int id )
	{
		// 攻撃対象のウェーブ番号から取得
		int dx = id - ( m_onGroundId / 8 );
		// Keeps the column and swaps the row. A cell of 13 (row 1, column 5) with id 2 gives dx 1
		// and index 21.
		int jindx = m_onGroundId + dx * 8;
		if( jindx >= 0 )
		{
			// Moves like SetMoveToGround, but without its ailment checks.
			SetState( BattleCharacter.EState.eMOVE );
			m_target		= m_battleMain.m_ground[jindx].transform.position;
			m_target.y		-= 0.25f;
			
			m_moveSpeed = GetMoveSpeed();
			
			m_enemyModel.SetMotion( EnemyModel.ECharaMotion.eGO );
			m_targetGround	= m_battleMain.m_ground[jindx];
			
			if( m_onGround )
			{
				m_onGround.SetOnChara( null );
				m_onGround		= null;
			}
		}
	}

	/// <summary>
	/// 最後尾に移動する
	/// </summary>
	public void SetMoveToEndline()
	{
		// Targets the last column of the current row. SetMoveToGround may still refuse the move.
		int row						= m_onGroundId / 8;					// 列
		int index					= row * 8 + 7;	// 最後尾のインデックス
		
		m_moveSpeed = GetMoveSpeed();
		
		// 敵の座標を設定
		SetMoveToGround( m_battleMain.m_ground[index] );
	}

	// 好きな列にテレポートする
	public void SetMoveToAssignArea()
	{
		int row						= m_onGroundId / 8;	// 列
		// Column index is the assignment's numeric value minus one, so nothing happens when the
		// enemy already stands on that cell.
		int index					= (int)(row * 8 + m_assign - 1);		// 好きな列のインデックス
		if( index != m_onGroundId )
		{
			m_moveSpeed = GetMoveSpeed();
			
			// 敵の座標を設定
			SetMoveToGround( m_battleMain.m_ground[index] );
		}
	}

	// モーションを変更する
	public void SetMotion( EnemyModel.ECharaMotion motion, bool stay = false, float fadeTime = 0.0f )
	{
		(( EnemyModel )m_enemyModel).SetMotion( motion, stay );
	}

	// 回復させる
	public void SetHealHp( int heal, bool effect = true )
	{
		// Dead enemies cannot heal. Under curse the heal becomes 0 but its number is still shown.
		// HP is capped at the maximum.
		if( IsDead() ){ return; }

		if( effect )
		{
			SetEffect( EBattleEffect.eHEAL, 0.5f, -1.0f, false );
		}
		
		// 状態異常「呪い」のときは回復しない
		if( IsAilementStatus( EStatusAilment.eCURSE ) )
		{
			SetEffect( EBattleEffect.eALIMENT_CURSE, 0.0f, -1.0f, false );
			heal = 0;
		}
		m_param.m_hp			+= heal;
		if( m_param.m_hp >= m_param.m_maxHp )
		{
			m_param.m_hp = m_param.m_maxHp;
		}
		BattleHealNumber.Spawn( gameObject, heal );
		if( m_lifeGauge ){ m_lifeGauge.Add( heal ); }
	}

	// 画面から見た方向を渡す
	public EDir GetDirection()
	{
		return m_dir;
	}

	protected override void UpdateStatusAilmentRemain()
	{
		// Ailments are collected first and removed after the loop, so the list is not changed
		// while being iterated. A frozen ailment also ends when the freeze count reaches 0 or
		// below.
		List<EStatusAilment> removeList	= new List<EStatusAilment>();

		// 各状態異常残り時間を更新
		foreach( EStatusAilment ailment in m_statusAilment )
		{
			m_statusAilmentRemain[(int)ailment] -= Time.deltaTime;
			// 残り時間を確認し状態異常を解除する
			if( m_statusAilmentRemain[(int)ailment] <= 0.0f )
			{
				removeList.Add( ailment );
			}
		}
		
		// 凍結カウントが０になったら状態異常から外す
		if( m_statusAilment.Contains(EStatusAilment.eFROZEN) && m_alimentFreezeCount<=0 )
		{
			removeList.Add( EStatusAilment.eFROZEN );
		}

		// 解除する状態異常が１つでもある場合
		if( removeList.Count > 0 )
		{
			// 解除する状態異常リスト内の状態異常を確認
			foreach( EStatusAilment ailment in removeList )
			{
				// Frozen can be queued twice, by its timer and by its count, so removal checks it
				// is still present.
				if( m_statusAilment.Contains( ailment ) )
				{
					m_statusAilment.Remove( ailment );
					
					// 「凍結」の場合
					if( ailment == EStatusAilment.eFROZEN )
					{
						
						m_freezeModel.gameObject.SetActive( false );
						m_enemyModel.gameObject.SetActive( true );
						// A freeze count of exactly zero plays the damage motion, any other count
						// the stay motion. Either way the enemy returns to idle.
						if( m_alimentFreezeCount == 0 )
						{
							m_enemyModel.SetMotion( EnemyModel.ECharaMotion.eDAMAGE );
						}else{
							m_enemyModel.SetMotion( EnemyModel.ECharaMotion.eSTAY );
						}

						SetState( EState.eIDLE );

						SetEffect( EBattleEffect.eALIMENT_FROZEN_END, 0.5f, -1.0f, false );
					}
				}
			}
		}
		
		// 状態異常の状態で残り時間が0になった場合は、エフェクトを停止する
		if( m_statusAilment.Count <= 0 )
		{
			// The shared ailment effect is destroyed only once no ailment remains.
			if( m_ailmentEffect )
			{
				Destroy( m_ailmentEffect );
			}
		}
	}

	protected override void SetFreeze( bool active )
	{
		m_freezeModel.SetFreeze( active );
	}

	protected override void SetModelActive( bool active )
	{
		m_enemyModel.gameObject.SetActive( active );
	}

	private float GetMoveSpeed()
	{
		// Slow multiplies the base speed by the slow rate. Move orders read this value each time.
		float spd = m_param.m_moveSpeed;
		if( IsAilementStatus(EStatusAilment.eSLOW) )
		{
			spd *= BattleDefine.scSlowSpeedRate;
		}
		return spd;
	}

	// ターゲットサーチをしない
	public void SetSearchEnable( bool flg )
	{
		m_searchEnable = flg;
	}

	// ターゲットサーチをするかの確認
	public bool IsSearchEnable()
	{
		return m_searchEnable;
	}

	// 属性相性補正を計算
	protected override float CalcElementCompatible( EElementCompatible comp, SDamageInfo info )
	{
		// Uses the over-threshold table when the first defence element's power is above the master
		// threshold, otherwise the base class calculation. A null parameter object gives 1.
		float val		= 1.0f;
		CharaParamBase param	= GetCharaParam();
		if( param != null )
		{
			// 耐性値が閾値を超えるなら
			int power		= param.m_defElement[0].m_power;
			if( power > MasterBattleData.BattleDataInfo.m_eleOverThreshold )
			{
				val			= CalcElementCompatibleOver( comp, info );
			}
			else
			{
				val			= base.CalcElementCompatible( comp, info );
			}
		}
		return val;
	}

	// 属性相性補正を計算
	private float CalcElementCompatibleOver( EElementCompatible comp, SDamageInfo info )
	{
		// Each compatibility case starts from a master base rate and shifts it by attack and
		// defence powers, scaled by the master factors and divided by the element divide rate.
		float val		= 1.0f;
		int atkPower	= info.element[0].m_power;
		CharaParamBase param	= GetCharaParam();
		if( param != null )
		{
			int defPower	= param.m_defElement[0].m_power;
			int work		= 0;
			switch( comp )
			{
				// 属性相性補正
			case EElementCompatible.eSTRONG:
				// For a strong match, higher attack power raises the multiplier and higher defence
				// power lowers it.
				work	= (int)(atkPower * MasterBattleData.BattleDataInfo.m_eleOverAddEneStrongAtk - defPower * MasterBattleData.BattleDataInfo.m_eleOverAddEneStrongDef);
				val		= MasterBattleData.BattleDataInfo.m_eleEneRateOverStrong + work / BattleDefine.scElementCompDivideRate;
				break;
			case EElementCompatible.eNORMAL:
				// For a normal match only defence power counts, and it lowers the multiplier.
				work	= (int)(defPower * MasterBattleData.BattleDataInfo.m_eleOverAddEneNormalDef);
				val		= MasterBattleData.BattleDataInfo.m_eleEneRateOverNormal - work / BattleDefine.scElementCompDivideRate;
				break;
			case EElementCompatible.eWEAK:
				work	= (int)(defPower * MasterBattleData.BattleDataInfo.m_eleOverAddEneWeakDef);
				val		= MasterBattleData.BattleDataInfo.m_eleEneRateOverWeak - work / BattleDefine.scElementCompDivideRate;
				break;
			case EElementCompatible.eWEAKEST:
				// For the weakest match both attack and defence power lower the multiplier.
				work	= (int)(atkPower * MasterBattleData.BattleDataInfo.m_eleOverAddEneWeakestAtk + defPower * MasterBattleData.BattleDataInfo.m_eleOverAddEneWeakestDef);
				val		= MasterBattleData.BattleDataInfo.m_eleEneRateOverWeakest - work / BattleDefine.scElementCompDivideRate;
				break;
			}
		}
		return val;
	}
}
