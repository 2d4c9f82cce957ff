using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// バトルキャラクターの基底 (BattlePlayer, BattleEnemy and the bosses): state, the ground it stands
/// on, attack timing, stun and status ailments. The subclasses supply the model and the parameters.
/// The field runs in 3 rows of 8 grounds (id = column + row * 8): the enemies come in from the left
/// (column 0) and the party stands on the right, facing left.
/// </summary>
public class BattleCharacter : MonoBehaviour
{
	// 状態 (BattlePlayer keeps one state component for each, in an array of 20)
	public enum EState
	{
		eINIT,
		eSTART,
		eJUMPIN,
		eIDLE,
		eMOVE,
		eATTACK,
		eDAMAGE,
		eKNOCK_BACK,
		eSTAN,
		eDEAD,
		eEND,
		eDIRECT_ATTACK,
		eHEAVY_ATTACK_WAIT,
		eHEAVY_ATTACK_INPUT,
		eHEAVY_ATTACK_LEFT,
		eHEAVY_ATTACK_UP,
		eSP_ATTACK,
		eAI_CONTROL,
		eNO_ACT,
		eFROZEN,
	}

	// 向き (same order as BattleFreezeModel.EDir, which it is cast to)
	public enum EDir
	{
		eLEFT,
		eRIGHT,
	}

	// 攻撃の段階
	public enum EAttackState
	{
		eNONE,			// 攻撃開始待ち
		eATTACKING,		// 攻撃モーション中 (ダメージ発生待ち)
		eWAIT,			// 攻撃後の待機
	}

	// ダメージの種類
	public enum EDamageType
	{
		ePLAYER,			// 味方の通常攻撃
		ePLAYER_DIRECT,		// 味方の突撃攻撃
		ePLAYER_SP,			// 味方の必殺技
		ePLAYER_FLICK,		// 味方のフリック攻撃
		ePLAYER_BULLET,		// 味方の弾
		eENEMY,				// 敵の攻撃
		eENEMY_KNOCKBACK,	// 敵の体当たり
	}

	// 移動の種類
	public enum EMoveType
	{
		eWALK,
		eBACK,
		eRUN,
	}

	// 死亡演出の段階
	public enum EDeadState
	{
		eNONE,
		eINIT,
		eMOVE,
		eEND,
	}

	public enum EBattleCharaType
	{
		ePLAYER,
		eENEMY,
	}

	/// <summary>
	/// 1回の攻撃の情報. It travels as an object (OnDamage takes object, SendMessage passes it on).
	/// It starts with an attack element slot for each priority, with no element.
	/// </summary>
	public class SDamageInfo
	{
		public int damage;						// 攻撃力
		public EDamageType type;
		public EHitEffectType effectType;		// ヒットエフェクト
		public bool knockBack;
		public int stan;						// スタン値
		public EAttackType atkType;				// 物理属性
		public float atkTypeRate;				// 技倍率
		public bool critical;					// クリティカル判定をするか
		public BattleElementInfo[] element = new BattleElementInfo[] { new BattleElementInfo(), new BattleElementInfo() };	// 攻撃属性 (主, 副)
		public List<BattleAilmentInfo> ailment;	// 付与する状態異常
		public EEquipmentType atkEquip;			// 攻撃した武器
		public int lv;							// 攻撃側のレベル
		public EBattleStyle battleStyle;		// 攻撃側のスタイル
		public BattlePlayer player;				// 攻撃した味方 (クリティカル判定用)
		public ESEWpnKind hitSe;				// 命中SE
	}

	// スタンしている時間 (秒)
	public static readonly float scStanTime = 3.0f;

	public BattleMain m_battleMain;
	public EState m_state = EState.eINIT;
	public EBattleCharaType m_charaType;

	// 地面
	public BattleGround m_onGround;			// 立っている地面 (移動中は null)
	public int m_onGroundId;				// 立っている地面のID (位置から求める)
	public BattleGround m_targetGround;		// 移動先の地面
	public int m_startGroundId;				// 開始位置の地面
	public int m_prevGroundId;
	public Vector3 m_target;				// 移動先の座標
	public bool m_moveToChara;
	public float m_moveSpeed;
	public float m_cWalkSpeed = 1.0f;
	public float m_cBackSpeed = 0.75f;
	public float m_cRunSpeed = 2.0f;

	// 攻撃
	public BattleCharacter m_targetEnemy;	// 攻撃対象
	public BattleCharacter m_enemyInfo;		// 攻撃してきた相手 (OnDamage の間だけ)
	public int m_attackPower;
	public float m_attackRange = 1.0f;
	public float m_attackSpan;				// 攻撃間隔
	public float m_attackFrame;				// 前の攻撃からの経過時間
	public bool m_bAttackWait;				// 攻撃間隔待ち
	public EAttackState m_attackState;
	public EAttackState m_spAttackState;
	public float m_attackDamageFrame;		// 攻撃モーション開始からの経過時間
	public float m_attackDamageSpan;		// 攻撃モーション開始からダメージまでの時間
	public bool m_bEquipShield;

	// スタン
	public int m_stan;						// スタン値 (100 でスタン)
	public float m_stanWait;				// スタン残り時間
	public float m_damageWait;				// ダメージ状態の経過時間
	protected GameObject m_stanEffect;

	// 状態異常
	public List<EStatusAilment> m_statusAilment = new List<EStatusAilment>();
	public float[] m_statusAilmentRemain = new float[(int)EStatusAilment.eNUM];	// 残り時間
	public int m_alimentFreezeCount;		// 凍結が解けるまでの被弾数
	protected GameObject m_ailmentEffect;
	private float m_poisonTime;
	private float m_burnTime;

	// The death sequence of a boss starts from eINIT once it is in eDEAD.
	protected EDeadState m_deadState = EDeadState.eINIT;

	public virtual void Init()
	{
	}

	public bool IsState(EState state)
	{
		return m_state == state;
	}

	public virtual void SetState(EState state, bool force = false)
	{
		m_state = state;
	}

	public bool IsStan()
	{
		return m_state == EState.eSTAN;
	}

	/// <summary>
	/// 0 with no parameters; e.g. 30 of 120 HP gives 0.25.
	/// </summary>
	public float GetHpRate()
	{
		CharaParamBase param = GetCharaParam();
		if (param == null || param.m_maxHp <= 0) {
			return 0.0f;
		}
		return (float)param.m_hp / (float)param.m_maxHp;
	}

	// 攻撃を受ける (the damage dealt)
	public virtual int OnDamage(object value)
	{
		return 0;
	}

	//==============================================================================
	// 移動
	//==============================================================================
	/// <summary>
	/// 地面に立たせる: the character is put on the ground (0.25 below its centre, as the moves aim)
	/// and holds it.
	/// </summary>
	public void SetGround(BattleGround ground)
	{
		if (ground == null) {
			return;
		}
		if (m_onGround && m_onGround != ground && m_onGround.GetOnChara() == this) {
			m_onGround.SetOnChara(null);
		}
		m_onGround = ground;
		m_onGroundId = ground.GetGroundId();
		m_targetGround = null;
		ground.SetOnChara(this);

		Vector3 pos = ground.transform.position;
		pos.y -= 0.25f;
		transform.position = pos;
		m_target = pos;
	}

	/// <summary>
	/// 地上にキャラがいるか: works out the ground under the character from its position (columns
	/// one unit wide from x = -4, rows split at y = 0.67 and -0.04, as BattleEnemy.CheckEndZone).
	/// A character that is not moving stands on that ground, and holds it when it is free.
	/// </summary>
	public void CheckOnGround()
	{
		Vector3 pos = transform.position;
		int line = Mathf.Clamp(Mathf.FloorToInt(pos.x + 4.0f), 0, 7);
		int slot = 2;
		if (pos.y >= 0.67f) {
			slot = 0;
		} else if (pos.y >= -0.04f) {
			slot = 1;
		}
		m_onGroundId = line + slot * 8;

		if (m_state == EState.eMOVE || m_state == EState.eJUMPIN) {
			return;
		}
		if (m_battleMain == null || m_battleMain.m_ground == null || m_onGroundId >= m_battleMain.m_ground.Length) {
			return;
		}
		BattleGround ground = m_battleMain.m_ground[m_onGroundId];
		if (ground == null) {
			return;
		}
		if (m_onGround != ground) {
			if (m_onGround && m_onGround.GetOnChara() == this) {
				m_onGround.SetOnChara(null);
			}
			m_onGround = ground;
		}
		if (ground.GetOnChara() == null) {
			ground.SetOnChara(this);
		}
	}

	private void LeaveGround()
	{
		if (m_onGround) {
			m_prevGroundId = m_onGround.GetGroundId();
			m_onGround.SetOnChara(null);
			m_onGround = null;
		}
	}

	public virtual void SetMoveToChara(BattleCharacter target)
	{
		SetState(EState.eMOVE);
		m_moveToChara = true;
		m_target = target.transform.position;
		m_targetGround = target.m_onGround;
		LeaveGround();
	}

	public virtual void SetMoveToGround(BattleGround ground)
	{
		if (ground == null) {
			return;
		}
		SetState(EState.eMOVE);
		m_target = ground.transform.position;
		m_target.y -= 0.25f;
		m_targetGround = ground;
		LeaveGround();
	}

	public virtual void SetMoveToEnemy(BattleCharacter target)
	{
		SetState(EState.eMOVE);
		m_target = target.transform.position;
		m_targetGround = null;
		LeaveGround();
	}

	// 対象が左右どちらにいるか
	public EDir GetDirection(Vector3 target)
	{
		return (target.x > transform.position.x) ? EDir.eRIGHT : EDir.eLEFT;
	}

	public EDir GetDirection(GameObject target)
	{
		return GetDirection(target.transform.position);
	}

	//==============================================================================
	// 攻撃
	//==============================================================================
	/// <summary>
	/// 攻撃間隔: after an attack the character waits m_attackSpan seconds. A paralysed character
	/// then misses its turn with scParalysysRate percent and waits once more.
	/// </summary>
	protected void AttackSpanUpdate()
	{
		if (!m_bAttackWait) {
			return;
		}
		m_attackFrame += Time.deltaTime;
		if (m_attackFrame < m_attackSpan) {
			return;
		}
		if (IsAilementStatus(EStatusAilment.ePARALYSIS) && Random.Range(0, 100) < BattleDefine.scParalysysRate) {
			m_attackFrame = 0.0f;
			SetEffect(EBattleEffect.eALIMENT_PARALYSIS, 0.5f, -1.0f);
			return;
		}
		m_bAttackWait = false;
	}

	public virtual int GetAtkAccuracy()
	{
		int rate = 100;
		if (IsAilementStatus(EStatusAilment.eDARKNESS)) {
			rate = (int)((float)rate * BattleDefine.scDarkAtkAccruracyRate);
		}
		return rate;
	}

	// 命中判定: a roll of 1 to 100 hits at or below the accuracy
	public virtual bool AttackHitCheck()
	{
		int accuracy = GetAtkAccuracy();
		if (accuracy >= 100) {
			return true;
		}
		return Random.Range(1, 101) <= accuracy;
	}

	/// <summary>
	/// 属性相性補正 (element powers up to the master threshold): the rate of the compatibility
	/// tier from BattleDefine.scEleRate (strong 1.1, normal 1.0, weak 0.9, weakest 0.7).
	/// </summary>
	protected virtual float CalcElementCompatible(EElementCompatible comp, SDamageInfo info)
	{
		return BattleDefine.scEleRate[(int)comp];
	}

	protected virtual CharaParamBase GetCharaParam()
	{
		return null;
	}

	//==============================================================================
	// エフェクト
	//==============================================================================
	/// <summary>
	/// Effect at the character, offset by y and z; with follow it moves with the character.
	/// </summary>
	public EffectObject SetEffect(EBattleEffect effect, float y, float z, bool follow = true)
	{
		EffectObject obj = GameEffectManager.Instance.CreateEffect(effect, follow ? gameObject : null);
		if (obj) {
			Vector3 pos = transform.position;
			pos.y += y;
			pos.z += z;
			obj.SetPosition(pos);
		}
		return obj;
	}

	//==============================================================================
	// スタン
	//==============================================================================
	// スタン状態にする (the stun gauge starts again from 0)
	protected virtual void SetStanStatus()
	{
		m_stan = 0;
		m_stanWait = scStanTime;
		m_attackState = EAttackState.eNONE;
		SetState(EState.eSTAN);
		if (!m_stanEffect) {
			EffectObject effect = SetEffect(EBattleEffect.eSTAN, 0.75f, -1.0f);
			if (effect) {
				m_stanEffect = effect.gameObject;
			}
		}
	}

	// スタンさせる (as a full stun gauge does)
	public void SetStan()
	{
		SetStanStatus();
	}

	public void DeleteStanEffect()
	{
		if (m_stanEffect) {
			Destroy(m_stanEffect);
		}
		m_stanEffect = null;
	}

	//==============================================================================
	// 状態異常
	//==============================================================================
	public bool IsAilementStatus(EStatusAilment ailment)
	{
		return m_statusAilment.Contains(ailment);
	}

	public bool IsAilementStatus()
	{
		return m_statusAilment.Count > 0;
	}

	/// <summary>
	/// 状態異常の抽選: the attack's power less this character's resistance is the chance in percent,
	/// e.g. 40 against a resistance of 10 gives 30 %.
	/// </summary>
	protected bool LotAilment(BattleAilmentInfo info)
	{
		if (info == null || info.m_ailment == EStatusAilment.eNONE || info.m_ailment >= EStatusAilment.eNUM) {
			return false;
		}
		CharaParamBase param = GetCharaParam();
		int rate = info.m_power - ((param != null) ? param.GetDefAilmentPower(info.m_ailment) : 0);
		if (rate <= 0) {
			return false;
		}
		return Random.Range(0, 100) < rate;
	}

	/// <summary>
	/// 状態異常にする: it lasts BattleDefine.scStatusAilmentDuration seconds (again from the start when
	/// it is already on). Frozen shows the freeze model and ends early after scFrozenDamageNum hits;
	/// stone turns the model to rock and stops its motion. Poison and burn hurt while they last
	/// (UpdateAlimentDamage); paralysis makes attacks fail (AttackSpanUpdate).
	/// </summary>
	public void SetStatusAilment(EStatusAilment ailment)
	{
		if (ailment == EStatusAilment.eNONE || ailment >= EStatusAilment.eNUM) {
			return;
		}
		m_statusAilmentRemain[(int)ailment] = BattleDefine.scStatusAilmentDuration[(int)ailment];
		if (m_statusAilment.Contains(ailment)) {
			return;
		}
		m_statusAilment.Add(ailment);

		switch (ailment) {
		case EStatusAilment.eFROZEN:
			m_alimentFreezeCount = BattleDefine.scFrozenDamageNum;
			m_attackState = EAttackState.eNONE;
			SetModelActive(false);
			SetFreeze(true);
			SetState(EState.eFROZEN);
			break;
		case EStatusAilment.eSTONE:
			m_attackState = EAttackState.eNONE;
			SetRockTexture(true);
			MotionPause(true);
			// A party member turned to stone does nothing until BattlePlayer lifts it (back to idle).
			if (this is BattlePlayer) {
				SetState(EState.eNO_ACT);
			}
			break;
		case EStatusAilment.ePOISON:
			m_poisonTime = 0.0f;
			break;
		case EStatusAilment.eBURN:
			m_burnTime = 0.0f;
			break;
		}

		if (!m_ailmentEffect) {
			EffectObject effect = SetEffect(EBattleEffect.eALIMENT_STATUS, 0.5f, -1.0f);
			if (effect) {
				m_ailmentEffect = effect.gameObject;
			}
		}
	}

	/// <summary>
	/// 状態異常を全て回復: frozen and stone give the model back.
	/// </summary>
	public void RemoveAilment()
	{
		if (m_statusAilment.Contains(EStatusAilment.eFROZEN)) {
			SetFreeze(false);
			SetModelActive(true);
			if (m_state == EState.eFROZEN) {
				SetStayMotion();
				SetState(EState.eIDLE);
			}
		}
		if (m_statusAilment.Contains(EStatusAilment.eSTONE)) {
			SetRockTexture(false);
			SetStayMotion();
		}
		m_statusAilment.Clear();
		for (int i = 0; i < m_statusAilmentRemain.Length; i++) {
			m_statusAilmentRemain[i] = 0.0f;
		}
		m_alimentFreezeCount = 0;
		if (m_ailmentEffect) {
			Destroy(m_ailmentEffect);
		}
		m_ailmentEffect = null;
	}

	/// <summary>
	/// 状態異常の時間経過 (the subclasses end the ailments whose time is up, with their models).
	/// </summary>
	protected virtual void UpdateStatusAilmentRemain()
	{
		for (int i = m_statusAilment.Count - 1; i >= 0; i--) {
			EStatusAilment ailment = m_statusAilment[i];
			m_statusAilmentRemain[(int)ailment] -= Time.deltaTime;
			if (m_statusAilmentRemain[(int)ailment] <= 0.0f) {
				m_statusAilment.RemoveAt(i);
			}
		}
		if (m_statusAilment.Count == 0 && m_ailmentEffect) {
			Destroy(m_ailmentEffect);
		}
	}

	/// <summary>
	/// 状態異常ダメージ: poison hurts every scPoisonDamageSpan and burn every scBurnDamageSpan
	/// seconds while they last.
	/// </summary>
	protected void UpdateAlimentDamage()
	{
		if (IsAilementStatus(EStatusAilment.ePOISON)) {
			m_poisonTime += Time.deltaTime;
			if (m_poisonTime >= BattleDefine.scPoisonDamageSpan) {
				m_poisonTime = 0.0f;
				AlimentPoisonDamage();
			}
		} else {
			m_poisonTime = 0.0f;
		}
		if (IsAilementStatus(EStatusAilment.eBURN)) {
			m_burnTime += Time.deltaTime;
			if (m_burnTime >= BattleDefine.scBurnDamageSpan) {
				m_burnTime = 0.0f;
				AlimentBurnDamage();
			}
		} else {
			m_burnTime = 0.0f;
		}
	}

	protected virtual void AlimentPoisonDamage()
	{
	}

	protected virtual void AlimentBurnDamage()
	{
	}

	// モデル (the subclasses hold the models)
	protected virtual void SetModelActive(bool active)
	{
	}

	protected virtual void MotionPause(bool pause)
	{
	}

	protected virtual void SetRockTexture(bool active)
	{
	}

	protected virtual void SetFreeze(bool active)
	{
	}

	protected virtual void SetStayMotion()
	{
	}

	/// <summary>
	/// 共通部分のリセット (continue): no target, no attack under way, no stun; the character waits
	/// in eNO_ACT until the battle gives it a state again.
	/// </summary>
	protected void ResetBase()
	{
		m_state = EState.eNO_ACT;
		m_targetEnemy = null;
		m_enemyInfo = null;
		m_targetGround = null;
		m_moveToChara = false;
		m_attackFrame = 0.0f;
		m_bAttackWait = false;
		m_attackState = EAttackState.eNONE;
		m_spAttackState = EAttackState.eNONE;
		m_attackDamageFrame = 0.0f;
		m_stan = 0;
		m_stanWait = 0.0f;
		m_damageWait = 0.0f;
		m_deadState = EDeadState.eINIT;
	}
}
