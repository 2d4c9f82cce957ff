/*
 * Implements the per-frame flick-attack states of a battle character: a shared base that holds the
 * skill record, the flick direction and the damage builder, plus states for buff, heal, revival
 * and one-, two- and three-hit attacks. The buff, heal, revival and attack states are polled
 * through Execute and add Time.deltaTime to their own m_wait until the skill's attack-frame
 * threshold is passed. They then act on every entry in the character's left or up flick list,
 * chosen by m_eFlickType. When they finish, they reset their timer and step, clear flick lists and
 * switch the character to eHEAVY_ATTACK_WAIT, so the same instance can run again on a later flick.
 * Thresholds, rates and effects all come from m_flickInfo, which otherwise stays a default record
 * with zero values.
 */
using System.Collections.Generic;
using UnityEngine;

//フリック攻撃ステートのベースクラス
public class StateFlickBase : BattleStateBase {
	//次の行動に移行するまでの待機時間
	public float m_wait = 0f;

	//方向フリック時、対象になる敵のリスト
	public List<BattleTargetAreaCol.FlickTargetInfo> m_targetList = null;

	//フリックスキルの情報
	public BattleFlickSkillInfo m_flickInfo = new BattleFlickSkillInfo();

	//フリックタイプ(上か、左か)
	public BattleCharaParam.EFlickAttackType m_eFlickType;

	public void SetTargetList(List<BattleTargetAreaCol.FlickTargetInfo> targetList) {
		m_targetList = targetList;
	}

	/// <summary>
	/// Replaces the default zeroed skill record. The subclasses read their wait thresholds, damage
	/// rate, effect placement, stun, shield break and knock-back from here, so it needs to be set
	/// before the first Execute.
	/// </summary>
	public void SetFlickInfo(BattleFlickSkillInfo flickInfo) {
		m_flickInfo = flickInfo;
	}

	/// <summary>
	/// The flick type picks which of the character's two target lists the subclasses act on: eLEFT
	/// selects m_flickLeftList, and any other value selects m_flickUpList.
	/// </summary>
	public void SetFlickType(BattleCharaParam.EFlickAttackType type) {
		m_eFlickType = type;
	}

	/// <summary>
	/// The base does nothing per frame; each concrete flick state overrides Execute with its own
	/// timed steps.
	/// </summary>
	public override void Execute() {
		return;
	}

	/// <summary>
	/// Returns a fresh damage record for one enemy, starting from what the owning character's
	/// SetBaseDamageInfo fills in. The attack states call it once per target per hit, so no record
	/// is shared between targets.
	/// </summary>
	public BattleCharacter.SDamageInfo SetBaseDamage(BattleCharacter enemy, bool knockBack = false) {
		BattleCharacter.SDamageInfo info = new BattleCharacter.SDamageInfo();

		m_chara.SetBaseDamageInfo( info, enemy, false ,true );
		info.type = BattleCharacter.EDamageType.ePLAYER_FLICK;
		info.effectType = EHitEffectType.eFLICK;
		info.knockBack = knockBack;
		// Scaling truncates toward zero. For example, a base of 301 at m_atkRate 0.5 gives 150.5,
		// which is stored as 150; the default zeroed record gives 0 damage.
		info.damage = ( int )( info.damage * m_flickInfo.m_atkRate );
		// An ailment is attached only when both its kind and its power are positive, as a
		// one-entry list. Otherwise info.ailment keeps whatever value it already held.
		if ( m_flickInfo.m_ailment > 0 && m_flickInfo.m_ailmentPow > 0 )
		{
			var ailmentInfo = new BattleAilmentInfo();
			ailmentInfo.m_ailment = ( EStatusAilment )m_flickInfo.m_ailment;
			ailmentInfo.m_power = m_flickInfo.m_ailmentPow;
			var ailmentList = new List<BattleAilmentInfo>();
			ailmentList.Add( ailmentInfo );
			info.ailment = ailmentList;
		}
		// The element follows the same rule but is stored as a one-entry array, hence the ToArray
		// conversion.
		if ( m_flickInfo.m_element > 0 && m_flickInfo.m_elementPow > 0 )
		{
			var elementInfo = new BattleElementInfo();
			elementInfo.m_element = ( EElement )m_flickInfo.m_element;
			elementInfo.m_power = m_flickInfo.m_elementPow;
			var elementList = new List<BattleElementInfo>();
			elementList.Add( elementInfo );
			info.element = elementList.ToArray();
		}
		return info;
	}
}

//[フリック攻撃]カードアタッカーのバフ
public class StateFlickBuf : StateFlickBase {
	//次の行動に移行するまでの待機時間
	private float m_wait = 0f;

	/// <summary>
	/// Waits until m_wait exceeds m_atkFrame1, then buffs everything in one frame. This private
	/// m_wait hides the base field, so each instance keeps its own timer. With 0.1 s frames and a
	/// threshold of 0.25, the first three calls see 0, 0.1 and 0.2 and only add time; the fourth
	/// sees 0.3 and acts.
	/// </summary>
	public override void Execute() {
		//何秒後に処理を実行
		if ( m_wait <= m_flickInfo.m_atkFrame1 )
		{
			m_wait += Time.deltaTime;
			return;
		}

		// From here the whole action completes within this single frame: the attack-wait flag is
		// raised and the attack voice plays for the character's id.
		m_chara.m_bAttackWait = true;
		Sound_Manager.VO.PlayBattleVoice(EVoiceBattleKind.eATTACK_B_A,m_chara.m_param.m_charaId);

		//フリックした方向によって対象を変更
		if ( m_eFlickType == BattleCharaParam.EFlickAttackType.eLEFT )
		{
			foreach ( var target in m_chara.m_flickLeftList )
			{
				// Only list entries that carry a BattlePlayer component receive the buff; others
				// are skipped.
				BattlePlayer player = target.target.GetComponent<BattlePlayer>();
				if ( player )
				{
					player.SetBuff();
				}
			}
		}
		else
		{
			foreach ( var target in m_chara.m_flickUpList )
			{
				BattlePlayer player = target.target.GetComponent<BattlePlayer>();
				if ( player )
				{
					player.SetBuff();
				}
			}
		}
		//通常攻撃以外の攻撃時はリフレッシュ
		m_chara.m_attackFrame = 0f;

		//フリック攻撃終了
		//次の攻撃までの待機フレーム
		m_chara.m_attackSpan = BattlePlayer.scWeaponInfo[( int )m_chara.GetWeaponType()].attackSpan;
		//地上にキャラがいるか
		m_chara.CheckOnGround();
		
		//何フレーム後に次の攻撃ができるようになるか
		m_wait = 0;
		//タッチ状態のフリック座標記録をリセット
		m_chara.m_flickLeftList.Clear();
		// Both direction lists are cleared whichever direction was used, and m_wait was reset
		// above, so the next flick starts with new targets and a full wait.
		m_chara.m_flickUpList.Clear();
		//攻撃アニメーション時の待機モードへ移行
		m_chara.SetState( BattleCharacter.EState.eHEAVY_ATTACK_WAIT );
		
		//エフェクトの表示
		var pos = gameObject.transform.position;
		// The buff effect is a fixed effect kind raised 0.5 above the character; it does not use
		// the skill's m_effectName or offsets.
		pos.y += 0.5f;
		var effect = GameEffectManager.Instance.CreateEffect( EBattleEffect.eFLICK_HARP_LEFT ,gameObject );
		effect.SetPosition( pos );
		return;
	}
}

//[フリック攻撃]カードアタッカーの回復
public class StateFlickHeal : StateFlickBase {
	//次の行動に移行するまでの待機時間
	private float m_wait = 0f;

	/// <summary>
	/// Same timing, target selection and cleanup as the buff state, but each player target is
	/// healed instead.
	/// </summary>
	public override void Execute() {
		//何秒後に処理を実行
		if ( m_wait <= m_flickInfo.m_atkFrame1 )
		{
			m_wait += Time.deltaTime;
			return;
		}

		m_chara.m_bAttackWait = true;
		Sound_Manager.VO.PlayBattleVoice(EVoiceBattleKind.eATTACK_B_A,m_chara.m_param.m_charaId);

		//フリックした方向によって対象を変更
		if ( m_eFlickType == BattleCharaParam.EFlickAttackType.eLEFT )
		{
			foreach ( var target in m_chara.m_flickLeftList )
			{
				BattlePlayer player = target.target.GetComponent<BattlePlayer>();
				if ( player )
				{
					// Heal per target is attack power × 0.40 × leader heal multiplier × skill rate
					// × equipment rate, truncated to int. For example, power 1000, multiplier 1.0,
					// rate 0.5 and equipment rate 1.2 give 400, 200 and then 240.
					var inHeal = ( int )( m_chara.m_attackPower * 0.40f * m_battleMain.m_leaderStuffHealUp * m_flickInfo.m_atkRate * m_chara.GetGoodEquipRate() );
					player.SetHealHp( inHeal , true );
				}
			}
		}
		else
		{
			foreach ( var target in m_chara.m_flickUpList )
			{
				BattlePlayer player = target.target.GetComponent<BattlePlayer>();
				if ( player )
				{
					var inHeal = ( int )( m_chara.m_attackPower * 0.40f * m_battleMain.m_leaderStuffHealUp * m_flickInfo.m_atkRate * m_chara.GetGoodEquipRate() );
					player.SetHealHp( inHeal , true );
				}
			}
		}
		//通常攻撃以外の攻撃時はリフレッシュ
		m_chara.m_attackFrame = 0f;

		//フリック攻撃終了
		//次の攻撃までの待機フレーム
		m_chara.m_attackSpan = BattlePlayer.scWeaponInfo[( int )m_chara.GetWeaponType()].attackSpan;
		//地上にキャラがいるか
		m_chara.CheckOnGround();
		
		//何フレーム後に次の攻撃ができるようになるか
		m_wait = 0;
		//タッチ状態のフリック座標記録をリセット
		m_chara.m_flickLeftList.Clear();
		m_chara.m_flickUpList.Clear();
		//攻撃アニメーション時の待機モードへ移行
		m_chara.SetState( BattleCharacter.EState.eHEAVY_ATTACK_WAIT );
		
		//エフェクトの表示
		//何処にエフェクトを生成するか
		var pos = gameObject.transform.position;
		// The effect spawns at the character position shifted by the skill's offsets. For example,
		// offsets (0.6, 0.5, 0) move it 0.6 along x and 0.5 up.
		pos.x += m_flickInfo.m_effectX;
		pos.y += m_flickInfo.m_effectY;
		pos.z += m_flickInfo.m_effectZ;
		
		//どんなエフェクト
		EffectObject effect = null;
		var name = m_flickInfo.m_effectName;
		effect = GameEffectManager.Instance.CreateFlickEffect( name ,gameObject );
		effect.SetPosition( pos );
		return;
	}
}

//[フリック攻撃]カードアタッカーの蘇生
public class StateFlickRevival : StateFlickBase {
	//次の行動に移行するまでの待機時間
	private float m_wait = 0f;

	/// <summary>
	/// Revival computes the same amount as the heal formula and passes it to SetRevival, with the
	/// same wait, list clearing and state change as heal, but spawns no effect.
	/// </summary>
	public override void Execute() {
		//何秒後に処理を実行
		if ( m_wait <= m_flickInfo.m_atkFrame1 )
		{
			m_wait += Time.deltaTime;
			return;
		}

		m_chara.m_bAttackWait = true;
		Sound_Manager.VO.PlayBattleVoice(EVoiceBattleKind.eATTACK_B_A,m_chara.m_param.m_charaId);

		//フリックした方向によって対象を変更
		if ( m_eFlickType == BattleCharaParam.EFlickAttackType.eLEFT )
		{
			foreach ( var target in m_chara.m_flickLeftList )
			{
				BattlePlayer player = target.target.GetComponent<BattlePlayer>();
				if ( player )
				{
					var inHeal = ( int )( m_chara.m_attackPower * 0.40f * m_battleMain.m_leaderStuffHealUp * m_flickInfo.m_atkRate * m_chara.GetGoodEquipRate() );
					player.SetRevival( inHeal );
				}
			}
		}
		else
		{
			foreach ( var target in m_chara.m_flickUpList )
			{
				BattlePlayer player = target.target.GetComponent<BattlePlayer>();
				if ( player )
				{
					var inHeal = ( int )( m_chara.m_attackPower * 0.40f * m_battleMain.m_leaderStuffHealUp * m_flickInfo.m_atkRate * m_chara.GetGoodEquipRate() );
					player.SetRevival( inHeal );
				}
			}
		}
		//通常攻撃以外の攻撃時はリフレッシュ
		m_chara.m_attackFrame = 0f;

		//フリック攻撃終了
		//次の攻撃までの待機フレーム
		m_chara.m_attackSpan = BattlePlayer.scWeaponInfo[( int )m_chara.GetWeaponType()].attackSpan;
		//地上にキャラがいるか
		m_chara.CheckOnGround();
		
		//何フレーム後に次の攻撃ができるようになるか
		m_wait = 0;
		//タッチ状態のフリック座標記録をリセット
		m_chara.m_flickLeftList.Clear();
		m_chara.m_flickUpList.Clear();
		//攻撃アニメーション時の待機モードへ移行
		m_chara.SetState( BattleCharacter.EState.eHEAVY_ATTACK_WAIT );
		return;
	}
}

//[フリック攻撃]１回攻撃
public class StateNormalFlick : StateFlickBase {
	//次の行動に移行するまでの待機時間
	private float m_wait = 0f;

	//2段階目以降の実行ステップ
	public enum EStep {
		eINIT,
		eFIRST,
	};
	/// <summary>
	/// The step persists across frames. eINIT spawns the effect and returns at once, then eFIRST
	/// waits and hits; after the hit the step goes back to eINIT so the instance can run again.
	/// </summary>
	private EStep m_step = EStep.eINIT;

	public override void Execute() {
		switch ( m_step )
		{
			//初期化処理。キャラクタの正面にエフェクトを生成し、
			//一段階目攻撃処理へ移行する。
			case EStep.eINIT:
			{
				//何処にエフェクトを生成するか
				var pos = gameObject.transform.position;
				pos.x += m_flickInfo.m_effectX;
				pos.y += m_flickInfo.m_effectY;
				pos.z += m_flickInfo.m_effectZ;
				
				//どんなエフェクト
				EffectObject effect = null;
				var name = m_flickInfo.m_effectName;
				effect = GameEffectManager.Instance.CreateFlickEffect( name ,gameObject );
				effect.SetPosition( pos );

				//一段階目の処理へ移行
				m_step = EStep.eFIRST;
				// Returning here means the wait in eFIRST begins on the next call, so the effect
				// appears before the hit lands.
				return;
			}
			case EStep.eFIRST:
			{
				//何秒後に処理を実行
				if ( m_wait <= m_flickInfo.m_atkFrame1 )
				{
					m_wait += Time.deltaTime;
					return;
				}

				//通常攻撃以外の攻撃時はリフレッシュ
				m_chara.m_attackFrame = 0f;

				m_chara.m_bAttackWait = true;
				Sound_Manager.VO.PlayBattleVoice(EVoiceBattleKind.eATTACK_B_A,m_chara.m_param.m_charaId);

				//フリックした方向によって対象を変更
				if ( m_eFlickType == BattleCharaParam.EFlickAttackType.eLEFT )
				{
					foreach ( var target in m_chara.m_flickLeftList )
					{
						// Unity's object truth test skips entries whose target is null or has been
						// destroyed.
						if ( target.target )
						{
							// This single hit carries the skill's knock-back flag, plus stun when
							// m_stan is positive.
							var info = SetBaseDamage( target.target , m_flickInfo.m_bKnockBack );
							if ( m_flickInfo.m_stan > 0 )
							{
								info.stan = m_flickInfo.m_stan;
							}
							m_chara.SendDamage( target.target ,info, false);
							if ( m_flickInfo.m_shieldBreak > 0 )
							{
								var e = target.target.GetComponent<BattleEnemy>();
								if ( e )
								{
									// Shield damage is passed negated, so m_shieldBreak 30 sends
									// -30, and only to targets that have a BattleEnemy component.
									e.DamageShield( -m_flickInfo.m_shieldBreak , info );
								}
							}
						}
					}
				}
				else
				{
					foreach ( var target in m_chara.m_flickUpList )
					{
						if ( target.target )
						{
							var info = SetBaseDamage( target.target , m_flickInfo.m_bKnockBack );
							if ( m_flickInfo.m_stan > 0 )
							{
								info.stan = m_flickInfo.m_stan;
							}
							m_chara.SendDamage( target.target , info , false );
							if ( m_flickInfo.m_shieldBreak > 0 )
							{
								var e = target.target.GetComponent<BattleEnemy>();
								if ( e )
								{
									e.DamageShield( -m_flickInfo.m_shieldBreak , info );
								}
							}
						}
					}
				}

				//フリック攻撃終了
				//次の攻撃までの待機フレーム
				m_chara.m_heavyAttackWait = 0f;
				//攻撃アニメーション時の待機モードへ移行
				m_chara.SetState( BattleCharacter.EState.eHEAVY_ATTACK_WAIT );
				//何フレーム後に次の攻撃ができるようになるか
				m_chara.m_attackFrame = 0f;
				// The cooldown before the next attack comes from the weapon table entry indexed by
				// the character's weapon-type value.
				m_chara.m_attackSpan = BattlePlayer.scWeaponInfo[( int )m_chara.GetWeaponType()].attackSpan;
				//地上にキャラがいるか
				m_chara.CheckOnGround();
				
				//何フレーム後に次の攻撃ができるようになるか
				m_wait = 0;
				//タッチ状態のフリック座標記録をリセット
				if ( m_eFlickType == BattleCharaParam.EFlickAttackType.eLEFT )
				{
					// Unlike the buff, heal and revival states, only the list for the direction
					// just used is cleared; the other direction's list is kept.
					m_chara.m_flickLeftList.Clear();
				}
				else
				{
					m_chara.m_flickUpList.Clear();
				}
				
				//初期状態にリセット
				m_step = EStep.eINIT;
				break;
			}
		}
		return;
	}
}

//[フリック攻撃]順次発生攻撃(未対応)
public class StateSequenceFlick : StateFlickBase {
	public override void Execute() {
		return;
	}
}

//[フリック攻撃]３回攻撃
public class StateTripleFlick : StateFlickBase {
	//次の行動に移行するまでの待機時間
	private float m_wait = 0f;

	private enum EStep {
		eFIRST,
		eSECOND,
		eTHERD,

		eEND
	};
	/// <summary>
	/// Stages run in order eFIRST, eSECOND, eTHERD across frames, and then return to eFIRST.
	/// </summary>
	private EStep m_step = EStep.eFIRST;

	/// <summary>
	/// m_wait is not reset between stages, so m_atkFrame2 and m_atkFrame3 are measured from the
	/// start of the first stage, not from the previous hit. For example, thresholds 0.2, 0.4 and
	/// 0.6 give hits about 0.2, 0.4 and 0.6 seconds in; a threshold at or below the time already
	/// elapsed fires on the next call.
	/// </summary>
	public override void Execute() {
		switch ( m_step )
		{
			//初段
			case EStep.eFIRST:
			{
				//何秒後に処理を実行
				if ( m_wait <= m_flickInfo.m_atkFrame1 )
				{
					m_wait += Time.deltaTime;
					return;
				}

				//通常攻撃以外の攻撃時はリフレッシュ
				m_chara.m_attackFrame = 0f;

				m_chara.m_bAttackWait = true;
				Sound_Manager.VO.PlayBattleVoice(EVoiceBattleKind.eATTACK_B_A,m_chara.m_param.m_charaId);
				//フリックした方向によって対象を変更
				if ( m_eFlickType == BattleCharaParam.EFlickAttackType.eLEFT )
				{
					foreach ( var target in m_chara.m_flickLeftList )
					{
						if ( target.target )
						{
							// The first two stages deal plain rated damage with knock-back off and
							// no stun or shield break. The voice plays only in this first stage.
							var info = SetBaseDamage( target.target , false );
							m_chara.SendDamage( target.target , info, false);
						}
					}
				}
				else
				{
					foreach ( var target in m_chara.m_flickUpList )
					{
						if ( target.target )
						{
							var info = SetBaseDamage( target.target , false );
							m_chara.SendDamage( target.target , info , false );
						}
					}
				}
				//何フレーム後に次の攻撃ができるようになるか
				m_chara.m_attackSpan = BattlePlayer.scWeaponInfo[( int )m_chara.GetWeaponType()].attackSpan;
				//地上にキャラがいるか
				m_chara.CheckOnGround();

				var pos = gameObject.transform.position;
				pos.x += m_flickInfo.m_effectX;
				pos.y += m_flickInfo.m_effectY;
				pos.z += m_flickInfo.m_effectZ;
				
				//どんなエフェクト
				EffectObject effect = null;
				var name = m_flickInfo.m_effectName;
				effect = GameEffectManager.Instance.CreateFlickEffect( name ,gameObject );
				effect.SetPosition( pos );

				// Breaking rather than returning still ends this call; the next stage's wait check
				// runs on the following Execute.
				m_step = EStep.eSECOND;
				break;
			}
			//２段目
			case EStep.eSECOND:
			{
				//何秒後に処理を実行
				if ( m_wait <= m_flickInfo.m_atkFrame2 )
				{
					m_wait += Time.deltaTime;
					return;
				}

				//通常攻撃以外の攻撃時はリフレッシュ
				m_chara.m_attackFrame = 0f;

				// The second stage repeats the first hit without the voice or the effect.
				m_chara.m_bAttackWait = true;
				//フリックした方向によって対象を変更
				if ( m_eFlickType == BattleCharaParam.EFlickAttackType.eLEFT )
				{
					foreach ( var target in m_chara.m_flickLeftList )
					{
						if ( target.target )
						{
							var info = SetBaseDamage( target.target , false );
							m_chara.SendDamage( target.target , info, false);
						}
					}
				}
				else
				{
					foreach ( var target in m_chara.m_flickUpList )
					{
						if ( target.target )
						{
							var info = SetBaseDamage( target.target , false );
							m_chara.SendDamage( target.target , info , false );
						}
					}
				}
				//何フレーム後に次の攻撃ができるようになるか
				m_chara.m_attackSpan = BattlePlayer.scWeaponInfo[( int )m_chara.GetWeaponType()].attackSpan;
				//地上にキャラがいるか
				m_chara.CheckOnGround();

				m_step = EStep.eTHERD;
				break;
			}
			//３段目
			case EStep.eTHERD:
			{
				//何秒後に処理を実行
				if ( m_wait <= m_flickInfo.m_atkFrame3 )
				{
					m_wait += Time.deltaTime;
					return;
				}

				//通常攻撃以外の攻撃時はリフレッシュ
				m_chara.m_attackFrame = 0f;

				m_chara.m_bAttackWait = true;
				//フリックした方向によって対象を変更
				if ( m_eFlickType == BattleCharaParam.EFlickAttackType.eLEFT )
				{
					foreach ( var target in m_chara.m_flickLeftList )
					{
						if ( target.target )
						{
							// Only the final stage applies the skill's knock-back, stun and shield
							// break.
							var info = SetBaseDamage( target.target , m_flickInfo.m_bKnockBack );
							if ( m_flickInfo.m_stan > 0 )
							{
								info.stan = m_flickInfo.m_stan;
							}
							m_chara.SendDamage( target.target ,info, false );
							if ( m_flickInfo.m_shieldBreak > 0 )
							{
								var e = target.target.GetComponent<BattleEnemy>();
								if ( e )
								{
									e.DamageShield( -m_flickInfo.m_shieldBreak , info );
								}
							}
						}
					}
				}
				else
				{
					foreach ( var target in m_chara.m_flickUpList )
					{
						if ( target.target )
						{
							var info = SetBaseDamage( target.target , m_flickInfo.m_bKnockBack );
							if ( m_flickInfo.m_stan > 0 )
							{
								info.stan = m_flickInfo.m_stan;
							}
							m_chara.SendDamage( target.target , info , false );
							if ( m_flickInfo.m_shieldBreak > 0 )
							{
								var e = target.target.GetComponent<BattleEnemy>();
								if ( e )
								{
									e.DamageShield( -m_flickInfo.m_shieldBreak , info );
								}
							}
						}
					}
				}
				//何フレーム後に次の攻撃ができるようになるか
				m_chara.m_bAttackWait = true;

				//フリック攻撃終了
				//次の攻撃までの待機フレーム
				m_chara.m_heavyAttackWait = 0f;
				//攻撃アニメーション時の待機モードへ移行
				m_chara.SetState( BattleCharacter.EState.eHEAVY_ATTACK_WAIT );
				//何フレーム後に次の攻撃ができるようになるか
				m_chara.m_attackFrame = 0f;
				// After the last hit, the step and timer are reset so the instance starts again
				// from its first stage on the next flick.
				m_chara.m_attackSpan = BattlePlayer.scWeaponInfo[( int )m_chara.GetWeaponType()].attackSpan;
				//地上にキャラがいるか
				m_chara.CheckOnGround();
				
				//初段に戻る
				m_step = EStep.eFIRST;
				//何フレーム後に攻撃ができるようになるかをリセット
				m_wait = 0;
				
				//タッチ状態のフリック座標記録をリセット
				if ( m_eFlickType == BattleCharaParam.EFlickAttackType.eLEFT )
				{
					m_chara.m_flickLeftList.Clear();
				}
				else
				{
					m_chara.m_flickUpList.Clear();
				}
				break;
			}
			case EStep.eEND:
				break;
		}
		return;
	}
}
//[フリック攻撃]２回攻撃
public class StateTwiceFlick : StateFlickBase {
	//次の行動に移行するまでの待機時間
	private float m_wait = 0f;

	private enum EStep {
		eFIRST,
		eSECOND,

		eEND
	};
	private EStep m_step = EStep.eFIRST;

	/// <summary>
	/// Works like the triple flick but with two stages. The first hit is plain and spawns the
	/// effect; the second carries knock-back, stun and shield break and finishes the attack. m_wait
	/// keeps running across stages, so m_atkFrame2 counts from the start of the first stage.
	/// </summary>
	public override void Execute() {
		switch ( m_step )
		{
			//初段
			case EStep.eFIRST:
			{
				//何秒後に処理を実行
				if ( m_wait <= m_flickInfo.m_atkFrame1 )
				{
					m_wait += Time.deltaTime;
					return;
				}

				//通常攻撃以外の攻撃時はリフレッシュ
				m_chara.m_attackFrame = 0f;

				m_chara.m_bAttackWait = true;
				Sound_Manager.VO.PlayBattleVoice(EVoiceBattleKind.eATTACK_B_A,m_chara.m_param.m_charaId);

				//フリックした方向によって対象を変更
				if ( m_eFlickType == BattleCharaParam.EFlickAttackType.eLEFT )
				{
					foreach ( var target in m_chara.m_flickLeftList )
					{
						if ( target.target )
						{
							var info = SetBaseDamage( target.target , false );
							m_chara.SendDamage( target.target , info, false);
						}
					}
				}
				else
				{
					foreach ( var target in m_chara.m_flickUpList )
					{
						if ( target.target )
						{
							var info = SetBaseDamage( target.target , false );
							m_chara.SendDamage( target.target , info , false );
						}
					}
				}
				//何フレーム後に次の攻撃ができるようになるか
				m_chara.m_attackSpan = BattlePlayer.scWeaponInfo[( int )m_chara.GetWeaponType()].attackSpan;
				//地上にキャラがいるか
				m_chara.CheckOnGround();

				var pos = gameObject.transform.position;
				pos.x += m_flickInfo.m_effectX;
				pos.y += m_flickInfo.m_effectY;
				pos.z += m_flickInfo.m_effectZ;
				
				//どんなエフェクト
				EffectObject effect = null;
				var name = m_flickInfo.m_effectName;
				effect = GameEffectManager.Instance.CreateFlickEffect( name ,gameObject );
				effect.SetPosition( pos );

				m_step = EStep.eSECOND;
				break;
			}
			//２段目
			case EStep.eSECOND:
			{
				//何秒後に処理を実行
				if ( m_wait <= m_flickInfo.m_atkFrame2 )
				{
					m_wait += Time.deltaTime;
					return;
				}

				//通常攻撃以外の攻撃時はリフレッシュ
				m_chara.m_attackFrame = 0f;

				m_chara.m_bAttackWait = true;
				//フリックした方向によって対象を変更
				if ( m_eFlickType == BattleCharaParam.EFlickAttackType.eLEFT )
				{
					foreach ( var target in m_chara.m_flickLeftList )
					{
						if ( target.target )
						{
							var info = SetBaseDamage( target.target , m_flickInfo.m_bKnockBack );
							if ( m_flickInfo.m_stan > 0 )
							{
								info.stan = m_flickInfo.m_stan;
							}
							m_chara.SendDamage( target.target , info, false);
							if ( m_flickInfo.m_shieldBreak > 0 )
							{
								var e = target.target.GetComponent<BattleEnemy>();
								if ( e )
								{
									e.DamageShield( -m_flickInfo.m_shieldBreak , info );
								}
							}
						}
					}
				}
				else
				{
					foreach ( var target in m_chara.m_flickUpList )
					{
						if ( target.target )
						{
							var info = SetBaseDamage( target.target , m_flickInfo.m_bKnockBack );
							if ( m_flickInfo.m_stan > 0 )
							{
								info.stan = m_flickInfo.m_stan;
							}
							m_chara.SendDamage( target.target , info , false );
							if ( m_flickInfo.m_shieldBreak > 0 )
							{
								var e = target.target.GetComponent<BattleEnemy>();
								if ( e )
								{
									e.DamageShield( -m_flickInfo.m_shieldBreak , info );
								}
							}
						}
					}
				}
				//何フレーム後に次の攻撃ができるようになるか
				m_chara.m_bAttackWait = true;

				//フリック攻撃終了
				//次の攻撃までの待機フレーム
				m_chara.m_heavyAttackWait = 0f;
				//攻撃アニメーション時の待機モードへ移行
				m_chara.SetState( BattleCharacter.EState.eHEAVY_ATTACK_WAIT );
				//何フレーム後に次の攻撃ができるようになるか
				m_chara.m_attackFrame = 0f;
				m_chara.m_attackSpan = BattlePlayer.scWeaponInfo[( int )m_chara.GetWeaponType()].attackSpan;
				//地上にキャラがいるか
				m_chara.CheckOnGround();
				
				//初段に戻る
				m_step = EStep.eFIRST;
				//何フレーム後に攻撃ができるようになるかをリセット
				m_wait = 0;
				
				//タッチ状態のフリック座標記録をリセット
				if ( m_eFlickType == BattleCharaParam.EFlickAttackType.eLEFT )
				{
					// Only the list for the flick direction just used is cleared, as in the other
					// multi-hit states.
					m_chara.m_flickLeftList.Clear();
				}
				else
				{
					m_chara.m_flickUpList.Clear();
				}
				break;
			}
			case EStep.eEND:
				break;
		}
		return;
	}
}
