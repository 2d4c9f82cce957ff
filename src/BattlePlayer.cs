/*
 * BattlePlayer drives one party member in battle. Init builds its model, state objects and
 * attack-range displays from m_param. Each Update runs UpdateMain, which ticks the attack span,
 * executes the BattleStateBase registered for the current m_state, and advances ailment timers and
 * the periodic ability heal. Collider trigger callbacks switch the player into attack state
 * against enemies, OnDamage resolves incoming hits through CalcDamage, shields, ailments and
 * death, and SendDamage with SetBaseDamageInfo builds outgoing hits. The IsCheck* predicates and
 * GetAbilityEffect* helpers evaluate equipped and leader abilities, whose power values are read in
 * units of 1/10000. State changes go through SetState, which cleans up charge effects and target
 * references and refuses to leave eDEAD unless forced.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class BattlePlayer : BattleCharacter
{
	/// <summary>
	/// Per-weapon table indexed by (int)GetWeaponType(), so its order must follow EEquipmentType
	/// and any type value of 16 or more would fall outside its 16 entries. Init and Reset read
	/// attackSpan from it into m_attackSpan.
	/// </summary>
	public static readonly SWeaponInfo[] scWeaponInfo = new SWeaponInfo[]{
	//WeaponType = N Atk rate, D Atk rate, ,Skill charge, att span, time, effect type, hit se N, hit se L, frame A, B
	new SWeaponInfo(0.0f,    0.2f,         15,            0.5f,        EHitEffectType.eNONE, ESEWpnKind.eSWORD_N, ESEWpnKind.eSWORD_H, 0.38f, 0.42f), //eLONGSWORD
	new SWeaponInfo(0.0f,    0.2f,         15,            1.3f,        EHitEffectType.eSLASH,    ESEWpnKind.eSWORD_N, ESEWpnKind.eSWORD_H, 0.38f, 0.42f),
	new SWeaponInfo(0.5f,    0.8f,         40,            2.0f,        EHitEffectType.eSTRIKE,   ESEWpnKind.eSTRIKE_N, ESEWpnKind.eSTRIKE_H, 0.56f, 0.76f), //eHAMMER
	new SWeaponInfo(0.0f,    0.2f,         25,            1.3f,        EHitEffectType.eSTRIKE,   ESEWpnKind.eSTRIKE_N, ESEWpnKind.eSTRIKE_H, 0.38f, 0.42f),
	new SWeaponInfo(0.0f,    0.2f,         10,            3.0f,        EHitEffectType.eMAGIC,    ESEWpnKind.eSWORD_N, ESEWpnKind.eSWORD_N, 0.38f, 0.42f), //eSTAFF
	new SWeaponInfo(0.5f,    0.8f,         30,            2.0f,        EHitEffectType.eSLASH,    ESEWpnKind.eSWORD_N, ESEWpnKind.eSWORD_H, 0.56f, 0.76f), //eKATANA
	new SWeaponInfo(0.0f,    0.0f,         10,            3.0f,        EHitEffectType.eSTRIKE,   ESEWpnKind.eMAGIC_HEAL_N, ESEWpnKind.eMAGIC_HEAL_N, 0.38f, 0.42f), //eBISHOP
	new SWeaponInfo(0.2f,    0.5f,         10,            2.0f,        EHitEffectType.eSLASH,    ESEWpnKind.eSWORD_N, ESEWpnKind.eSWORD_H, 0.56f, 0.76f), //eAXE
	new SWeaponInfo(0.0f,    0.2f,         10,            2.0f,        EHitEffectType.eSHOOTING,   ESEWpnKind.eARROW_N, ESEWpnKind.eARROW_H, 0.38f, 0.42f), //eBOW
	new SWeaponInfo(0.5f,    0.8f,         10,            1.5f,        EHitEffectType.eSLASH,    ESEWpnKind.eTHRUST_N, ESEWpnKind.eTHRUST_H, 0.38f, 0.42f),
	new SWeaponInfo(0.0f,    0.2f,         10,            1.3f,        EHitEffectType.eSLASH,    ESEWpnKind.eTHRUST_N, ESEWpnKind.eTHRUST_H, 0.38f, 0.42f),
	new SWeaponInfo(-0.2f,    0.0f,         10,            1.0f,        EHitEffectType.eSLASH,    ESEWpnKind.eTHRUST_N, ESEWpnKind.eTHRUST_H, 0.38f, 0.42f), //eSPEAR
	new SWeaponInfo(0.2f,    0.5f,         15,            1.0f,        EHitEffectType.eSTRIKE,   ESEWpnKind.eSTRIKE_N, ESEWpnKind.eSTRIKE_H, 0.38f, 0.42f), //eFIST
	new SWeaponInfo(-0.2f,    0.0f,         10,            2.0f,        EHitEffectType.eSHOOTING,   ESEWpnKind.eGUN_N, ESEWpnKind.eGUN_H, 0.38f, 0.42f), //eGUN
	new SWeaponInfo(0.0f,    0.2f,         10,            2.0f,        EHitEffectType.eSHOOTING,   ESEWpnKind.eGUN_N, ESEWpnKind.eGUN_H, 0.38f, 0.42f), //eBALLISTA
	new SWeaponInfo(-0.2f,    0.0f,         10,            2.0f,        EHitEffectType.eMAGIC, ESEWpnKind.eARROW_H, ESEWpnKind.eARROW_H, 0.38f, 0.42f), //eROD
	};
	
	/// <summary>
	/// Suffixes appended to attack-range prefab paths; SetupAttackRangeDispNormal uses only entry
	/// 0.
	/// </summary>
	static readonly string[] scRangeTypeString = new string[]
	{
		"_N",
		"_L",
		"_U",
	};

	static readonly Vector3[] scAtkColLeftOffset = new Vector3[]{
		new Vector3(-0.7f, 0.5f, 0.0f),
		new Vector3(-0.7f, 0.5f, 0.0f),
		new Vector3(-0.5f, 0.5f, 0.0f),
		new Vector3(-0.7f, 0.5f, 0.0f),
		new Vector3(-0.7f, 0.5f, 0.0f),
		new Vector3(-0.7f, 0.5f, 0.0f),
		new Vector3(0.0f, 0.5f, 0.0f),
		new Vector3(-0.7f, 0.5f, 0.0f),
		new Vector3(-0.7f, 0.5f, 0.0f),
		new Vector3(-2.0f, 0.5f, 0.0f),
		new Vector3(-2.0f, 0.5f, 0.0f),
		new Vector3(-2.0f, 0.5f, 0.0f),
		new Vector3(-0.7f, 0.5f, 0.0f),
		new Vector3(-1.0f, 0.5f, 0.0f),
		new Vector3(0.0f, 0.5f, 0.0f),
		new Vector3(0.0f, 0.5f, 0.0f),
	};
	
	static readonly Vector3[] scAtkColUpOffset = new Vector3[]{
		new Vector3(-0.7f, 0.5f, 0.0f),
		new Vector3(-0.7f, 0.5f, 0.0f),
		new Vector3(0.0f, 0.5f, 0.0f),
		new Vector3(-0.7f, 0.5f, 0.0f),
		new Vector3(-0.7f, 0.5f, 0.0f),
		new Vector3(-0.7f, 0.5f, 0.0f),
		new Vector3(0.0f, 0.5f, 0.0f),
		new Vector3(-0.7f, 0.5f, 0.0f),
		new Vector3(-0.7f, 0.5f, 0.0f),
		new Vector3(0.0f, 1.0f, 1.0f),
		new Vector3(0.0f, 1.0f, 1.0f),
		new Vector3(0.0f, 1.0f, 1.0f),
		new Vector3(-0.7f, 0.5f, 0.0f),
		new Vector3(-1.0f, 0.5f, 0.0f),
		new Vector3(0.0f, 0.5f, 0.0f),
		new Vector3(0.0f, 0.5f, 0.0f),
	};
	static readonly string[] scWeaponPrefix = new string[]{
		"Sword",
		"Sword",
		"Hammer",
		"Sword",
		"Sword",
		"Sword",
		"Heal",
		"Sword",
		"Sword",
		"Rance",
		"Rance",
		"Rance",
		"Sword",
		"Gun",
		"Sword",
		"Harp",
	};

	/// <summary>
	/// Facing last set through a SetDirection overload; Reset restores eLEFT.
	/// </summary>
	private EDir m_dir;
	public int m_charaID;
	/// <summary>
	/// Init sets this to -1, and it stays there until SetSlotId assigns a slot.
	/// </summary>
	private int m_slotId;
	/// <summary>
	/// Created on demand by SetTarget and destroyed by UnTarget. Unity treats a destroyed component
	/// as null, so the next SetTarget adds a fresh one.
	/// </summary>
	private AddColor m_addColor;
	public BattleEnemy m_nearestEnemy;
	public CharaModel m_model;
	/// <summary>
	/// Model shown in place of m_model while frozen; direction changes are mirrored onto it so both
	/// face the same way.
	/// </summary>
	public BattleFreezeModel m_freezeModel;
	/// <summary>
	/// Copied into SDamageInfo.knockBack by SetBaseDamageInfo for every outgoing hit.
	/// </summary>
	public bool m_bKnockBackAttack;
	/// <summary>
	/// Set by SetDirectAttack to 1.8 times the distance to the stop point, so longer charges move
	/// faster.
	/// </summary>
	public float m_directAttackSpeed;
	/// <summary>
	/// Destination recorded when a hit pushes the player back: 1 unit along +x for enemy knockback
	/// hits, 0.5 for ordinary knockback hits, or the current position while stunned.
	/// </summary>
	public Vector3 m_knockBackPos;
	public BattleCharaInfo m_charaInfo;
	/// <summary>
	/// Set by SetSpAttack from the whole hundreds of skill charge.
	/// </summary>
	public float m_skillRate;
	public int m_skillLevel;
	public int m_skillChain;
	public BattleCharaParam m_param;
	public int m_id;
	public float m_heavyAttackWait;
	/// <summary>
	/// Seconds accumulated toward the next AbilityEffectAutoHeal, which fires once it reaches 5 and
	/// then restarts from 0.
	/// </summary>
	private float m_abilityEffectWait;
	/// <summary>
	/// Handlers indexed by (int)EState; Awake allocates 20 slots and SetupBattleState fills them.
	/// UpdateMain skips a state whose slot is null.
	/// </summary>
	public BattleStateBase[] m_charaState;
	/// <summary>
	/// Multiplier applied in GetMoveSpeed. Init and Reset set it to 1, and each desert
	/// SetTerrainEffect multiplies it again, so repeated calls compound until the next reset.
	/// </summary>
	private float m_moveSpeedRate;
	private bool m_bWeaponBreak;
	/// <summary>
	/// Grace period of 0.3 s started by move commands. While it is positive, OnTriggerStay does not
	/// pick up a new enemy, so a player walking away is not pulled back by the enemy it is leaving.
	/// </summary>
	private float m_moveBlankTime;
	private bool m_bDead;
	/// <summary>
	/// Counts deaths; OnDamage increments it and Reset leaves it as it is.
	/// </summary>
	private int m_deadNum;
	/// <summary>
	/// Charge effect spawned by SetHeavyAttackInput. It is destroyed when the input is cancelled or
	/// when SetState leaves eHEAVY_ATTACK_INPUT.
	/// </summary>
	private GameObject m_chargeEffect;
	public float m_idleTime;
	/// <summary>
	/// Id of the last ground of type ePLAYER_ZONE the player stood on, kept by SetLastGround.
	/// </summary>
	public int m_lastGroundId;
	public EAIState m_aiState;
	/// <summary>
	/// OnDamage shrinks this collider to 0.002 on death so the body stops meeting triggers.
	/// SetRevival and Reset restore it from the two default values captured in Init.
	/// </summary>
	private CapsuleCollider m_collider;
	private float m_defColHeight;
	private float m_defColRadius;
	private GameObject m_flickInfo;
	/// <summary>
	/// True while the flick range displays alternate; m_flickType says which one is showing and
	/// m_attackRangeDispTime times the swap.
	/// </summary>
	private bool m_bDispFlickInfo;
	private EAttackRangeType m_flickType;
	private float m_attackRangeDispTime;
	public BattlePlayerAbility m_abilityInfo;
	/// <summary>
	/// Range displays indexed by EAttackRangeType: slot 0 is the normal range, 1 the left flick and
	/// 2 the up flick. The code here fills only those three slots, and a flick slot stays null when
	/// that flick has no attack id.
	/// </summary>
	public BattleAttackRangeDispRoot[] m_attackRangeDisp = new BattleAttackRangeDispRoot[6];
	/// <summary>
	/// Targets found by the flick area colliders. SetAttackRangeCheck clears these lists and
	/// DeleteAttackRangeCheck destroys their markers.
	/// </summary>
	public List<BattleTargetAreaCol.FlickTargetInfo> m_flickLeftList = new List<BattleTargetAreaCol.FlickTargetInfo>();
	public List<BattleTargetAreaCol.FlickTargetInfo> m_flickUpList = new List<BattleTargetAreaCol.FlickTargetInfo>();
	/// <summary>
	/// Starts as eVOLCANO until SetTerrainEffect replaces it. UpdateTerrainEffect applies volcano
	/// damage from it, and GetAtkAccuracy lowers accuracy when it is the cave.
	/// </summary>
	private ETerrainEffect m_terrainEffect = ETerrainEffect.eVOLCANO;
	/// <summary>
	/// Seconds each flick range stays visible before UpdateFlickInfo swaps to the other one.
	/// </summary>
	private float m_attackRangeDispWait = 0.5f;
	/// <summary>
	/// Distance at or below which AdjustPosition pushes two players apart.
	/// </summary>
	private float scAdjustDistance = 0.6f;
	/// <summary>
	/// Flick target-area roots indexed by BattleCharaParam.EFlickAttackType (left, up), spawned by
	/// SetAttackRangeCheck.
	/// </summary>
	private BattleAreaColRoot[] m_attackChk = new BattleAreaColRoot[2];

	/// <summary>
	/// SetState resets m_aiState to eINIT each time the player enters eAI_CONTROL, so the AI state
	/// handler starts over.
	/// </summary>
	public enum EAIState
	{
		eINIT,
		eWAIT,
		eEXEC,
	}
	/// <summary>
	/// Values double as indexes into m_attackRangeDisp; eNUM is the count of real range types.
	/// </summary>
	public enum EAttackRangeType
	{
		eNORMAL,
		eFLICK_LEFT,
		eFLICK_UP,
		eNUM,
	}
	/// <summary>
	/// Per-weapon values read from scWeaponInfo: attack span, hit effect type, hit sound kinds for
	/// the two ranges and two damage frame values.
	/// </summary>
	public struct SWeaponInfo
	{
		public float attackSpan;
		public EHitEffectType effectType;
		public ESEWpnKind hitSe_N;
		public ESEWpnKind hitSe_L;
		public float damageFrameA;
		public float damageFrameB;
		
		public SWeaponInfo(float nAtkRate, float dAtkRate, int st, float span, EHitEffectType effect, ESEWpnKind seKind_N, ESEWpnKind seKind_L, float frameA, float frameB){
			attackSpan = span;
			effectType = effect;
			hitSe_N = seKind_N;
			hitSe_L = seKind_L;
			damageFrameA		=	frameA;
			damageFrameB		=	frameB;
		}
	}

	public bool IsWeaponBreak()
	{
		return m_bWeaponBreak;
	}
	
	public void SetWeaponBreakModel(bool active)
	{
		m_model.SetWeaponBreakTexture(active);
	}
	
	/// <summary>
	/// Keeps the flag and the broken-weapon texture in step. While the flag is set,
	/// SetBaseDamageInfo cuts outgoing attack to 20%.
	/// </summary>
	public void SetWeaponBreak(bool flg)
	{
		m_bWeaponBreak = flg;
		SetWeaponBreakModel(flg);
	}	

	/// <summary>
	/// Registers the handler for a state and calls Init on it with this player. (int)state must be
	/// below the 20 slots allocated in Awake.
	/// </summary>
	public void SetupBattleState(EState state, BattleStateBase battleState)
	{
		m_charaState[(int)state] = battleState;
		m_charaState[(int)state].Init(this);
	}
	
	public int GetDeadNum()
	{
		return m_deadNum;
	}
	
	public bool IsAI()
	{
		return m_param.m_bAI;
	}

	/// <summary>
	/// A negative formation id falls back to ground 22; any other id maps through
	/// BattleDefine.scFormationIdToGroundId. The start ground also seeds m_lastGroundId and is
	/// marked as holding this character.
	/// </summary>
	public void SetStartGroundId(int formationId)
	{
		if (formationId < 0) {
			m_startGroundId = 22;
		} else {
			m_startGroundId = BattleDefine.scFormationIdToGroundId[formationId];
		}
		m_lastGroundId = m_startGroundId;
		m_battleMain.m_ground[m_startGroundId].SetOnChara(this);
	}

	public int GetSlotId()
	{
		return m_slotId;
	}
	
	public void SetSlotId(int slotId)
	{
		m_slotId = slotId;
	}
	
	public bool IsDead()
	{
		return m_bDead;
	}

	public int GetCharaId()
	{
		return m_param.m_charaId;
	}
	
	
	/// <summary>
	/// Creates a default param and 20 state slots, so that member reads made before SetCharaParam
	/// do not hit null, then zeroes every ailment timer.
	/// </summary>
	void Awake()
	{
		m_param = new BattleCharaParam();
		m_charaState = new BattleStateBase[20];
		
		for(int j = 0;  j < m_statusAilmentRemain.Length; j++ )
		{
			m_statusAilmentRemain[j] = 0.0f;
		}	
	}
	
	void SetupState()
	{
		BattlePlayerStateFactory.SetupCharaState(this);
	}

	/// <summary>
	/// Replaces the whole param object and empties the skill gauge. It must run before Init, which
	/// reads equipment, flick ids and weapon info from m_param.
	/// </summary>
	public void SetCharaParam(BattleCharaParam param)
	{
		m_param = param;
		m_param.m_skillCharge = 0;
		m_charaType = EBattleCharaType.ePLAYER;
	}
	
	/// <summary>
	/// Maximum HP is base HP times rate, truncated, and HP is refilled to it; e.g. base 1000 at
	/// rate 1.25 gives max and current HP of 1250.
	/// </summary>
	public void SetHpBuff(float rate)
	{
		m_param.m_maxHp = (int)(m_param.m_baseHp * rate);
		m_param.m_hp = m_param.m_maxHp;
		m_charaInfo.SetHpInfo();
	}

	public void SetCharaName(string name)
	{
		m_param.m_name = name;
	}
	
	/// <summary>
	/// Only the stay and go motions check HP. When hp/maxHp is at or below scGaugeRedRate, the
	/// model is told to use its broken variant; e.g. 150/1000 = 0.15 qualifies if the red rate is
	/// 0.2.
	/// </summary>
	public void SetMotion(CharaModel.ECharaMotion motion, bool stay = false, float fadeTime = 0.0f)
	{
		bool bBroken = false;
		if(motion == CharaModel.ECharaMotion.eSTAY || motion == CharaModel.ECharaMotion.eGO)
		{
			float per = (float)m_param.m_hp / (float)m_param.m_maxHp;
			if(per <= BattleDefine.scGaugeRedRate)
			{
				bBroken = true;
			}
		}
		m_model.SetMotion(motion, stay, fadeTime, bBroken);
	}
	
	// Use this for initialization
	void Start () {
		
	}
	
	/// <summary>
	/// Order per frame: attack span timer, then the current state's Execute, then target
	/// validation, ground check, ailment timers and ailment damage. The periodic heal and the move
	/// grace timer run after all state logic, so a state handler sees the grace value from before
	/// this frame's decrement.
	/// </summary>
	protected void UpdateMain ()
	{
		//攻撃間隔処理
		AttackSpanUpdate();

		if(m_charaState[(int)m_state] != null){
			m_charaState[(int)m_state].Execute();
		}
		
		UpdateTargetStatus();
		
		CheckOnGround();
		
		UpdateStatusAilmentRemain();

		//状態異常ダメージ
		UpdateAlimentDamage();
		
		// The frame that fires the heal adds no time, so heals come a little over 5 seconds apart.
		if ( m_abilityEffectWait >= 5.0f ) {
			AbilityEffectAutoHeal();
			m_abilityEffectWait = 0f;
		} else {
			m_abilityEffectWait += Time.deltaTime;
		}
		
		// Counts down and clamps at exactly 0, the value OnTriggerStay tests against.
		if ( m_moveBlankTime > 0 ) {
			m_moveBlankTime -= Time.deltaTime;
			if ( m_moveBlankTime <= 0f ) { m_moveBlankTime = 0f; }
		}

	}


	void Update ()
	{
		UpdateMain();
	}
	
	/// <summary>
	/// Needs m_param, m_battleMain and m_startGroundId set beforehand. Equipment slot 0 is the main
	/// weapon, 1 the sub weapon, 2 the helm and 3 the body, as passed to the model setup calls.
	/// </summary>
	public override void Init()
	{
		m_slotId = -1;
		m_collider = GetComponent<CapsuleCollider>();
		m_defColRadius = m_collider.radius;
		m_defColHeight = m_collider.height;

		m_model = gameObject.GetComponentInChildren<CharaModel>();
		m_model.SetWeapon(GetWeaponType());
		m_model.SetCharaID(m_param.m_charaId);
		m_model.SetupBody(m_param.m_equipment[3]);
		m_model.SetupHelm(m_param.m_equipment[2]);
		m_model.SetupFace();
		m_model.SetupHair();
		m_model.SetupMainWeapon(m_param.m_equipment[0]);
		
		// Dual swords and knuckles skip the sub weapon, and with it the shield flag, even if
		// shield HP is set.
		if ( this.GetWeaponType() != EEquipmentType.eDUALSWORD && this.GetWeaponType() != EEquipmentType.eKNUKCLE ) {
			m_model.SetupSubWeapon(m_param.m_equipment[1]);
			if(0 < m_param.m_shieldHp) {
				m_bEquipShield = true;
			}
		}
		// A flick attack id of 0 or below means no flick in that direction, so no motion name or
		// range display is set up for it.
		if(0 < m_param.m_flickAttackId[0])
		{
			m_model.SetFlickLeftMotionName(m_param.m_flickSkillInfo[0].m_motionName);
		}
		if(0 < m_param.m_flickAttackId[1])
		{
			m_model.SetFlickUpMotionName(m_param.m_flickSkillInfo[1].m_motionName);
		}
		m_model.SetupMotion();
		SetMotion(CharaModel.ECharaMotion.eSTAY);
		SetGround(m_battleMain.m_ground[m_startGroundId]);
		// Attack power is the character's base attack plus the weapon attack; Reset recomputes
		// both values the same way.
		m_attackSpan = scWeaponInfo[(int)GetWeaponType()].attackSpan;
		m_attackPower = m_param.m_baseAtk + this.GetWeaponAtk();
		
		// The state handlers must exist before SetState, because UpdateMain executes the handler
		// for whatever state is current.
		SetupState();
		
		SetState(EState.eNO_ACT);
		
		m_param.SetAtkType(GetWeaponAtkType());
		m_param.SetHandType(GetWeaponHandType());
		
		SetupAttackRangeDispNormal();
		if(m_param.m_flickAttackId[0] > 0){
			SetupAttackRangeDisp(EAttackRangeType.eFLICK_LEFT);
		}

		if(m_param.m_flickAttackId[1] > 0){
			SetupAttackRangeDisp(EAttackRangeType.eFLICK_UP);
		}

		m_moveSpeedRate = 1.0f;
	}
	
	/// <summary>
	/// Every weapon not listed uses the Sword display. The prefab comes from Resources under
	/// Battle/AttackRange/, is parented at the player's origin, and starts hidden.
	/// </summary>
	void SetupAttackRangeDispNormal()
	{
		string dispName = "Sword";
		switch(GetWeaponType()){
		case EEquipmentType.eBOW:
			dispName = "Bow";
			break;
		case EEquipmentType.eHAMMER:
			dispName = "Hammer";
			break;
		case EEquipmentType.eSTAFF:
			dispName = "Staff";
			break;
		case EEquipmentType.eRANCE:
			dispName = "Rance";
			break;
		case EEquipmentType.eHARP:
			dispName = "Harp";
			break;
		case EEquipmentType.eGUN:
			dispName = "Gun";
			break;
		case EEquipmentType.eROD:
			dispName = "Magic";
			break;

		}
		
		string path = "Battle/AttackRange/AtkRange_" + dispName + scRangeTypeString[0];
		GameObject prefab = (Resources.Load(path) as GameObject);
		GameObject instance = Instantiate(prefab) as GameObject;
		instance.transform.parent = transform;
		instance.transform.localPosition = Vector3.zero;
		m_attackRangeDisp[0] = instance.GetComponent<BattleAttackRangeDispRoot>();
		instance.SetActive(false);
	}

	/// <summary>
	/// Maps the range type to the flick direction, loads that flick's display prefab from the asset
	/// bundle, and uses the first asset returned. The instance is tagged with its range type,
	/// initialised and left hidden.
	/// </summary>
	void SetupAttackRangeDisp(EAttackRangeType type)
	{
		BattleCharaParam.EFlickAttackType flickType = BattleCharaParam.EFlickAttackType.eLEFT;
		if(type == EAttackRangeType.eFLICK_UP){
			flickType = BattleCharaParam.EFlickAttackType.eUP;
		}
		
		string path = "battle/flick/" + m_param.m_flickSkillInfo[(int)flickType].m_dispName;
		GameObject prefab = (AssetBundleManager.Get(path)[0] as GameObject);
		GameObject instance = Instantiate(prefab) as GameObject;
		instance.transform.parent = transform;
		instance.transform.localPosition = Vector3.zero;
		m_attackRangeDisp[(int)type] = instance.GetComponent<BattleAttackRangeDispRoot>();
		m_attackRangeDisp[(int)type].SetRangeType(type);
		
		m_attackRangeDisp[(int)type].Init();
		instance.SetActive(false);
	}

	/// <summary>
	/// While flick info is shown, swaps between the left and up displays every
	/// m_attackRangeDispWait seconds. If the other display was never created, DispFlickAttackRange
	/// does nothing and the flag stays false after UnDispFlickAttackRange, so the swapping stops.
	/// </summary>
	void UpdateFlickInfo()
	{
		if(m_bDispFlickInfo){
			if(m_attackRangeDispTime >= m_attackRangeDispWait){
				m_attackRangeDispTime = 0.0f;
				UnDispFlickAttackRange();
				
				if(m_flickType == EAttackRangeType.eFLICK_LEFT){
					DispFlickAttackRange(EAttackRangeType.eFLICK_UP);
				}
				else{
					DispFlickAttackRange(EAttackRangeType.eFLICK_LEFT);
				}
			}
			else{
				m_attackRangeDispTime += Time.deltaTime;
			}
		}
	}

	/// <summary>
	/// Does nothing for a missing display. Otherwise it records which flick is showing, shows it
	/// and restarts the swap timer.
	/// </summary>
	public void DispFlickAttackRange(EAttackRangeType type)
	{
		if(m_attackRangeDisp[(int)type] != null){
			
			m_flickType = type;
			
			m_attackRangeDisp[(int)type].gameObject.SetActive(true);
			m_attackRangeDisp[(int)type].DispRange();

			m_attackRangeDispTime = 0.0f;
			m_bDispFlickInfo = true;
			
		}
	}

	/// <summary>
	/// Hides both flick displays only if one was marked as shown. It then removes the flick
	/// target-area objects in every case.
	/// </summary>
	public void UnDispFlickAttackRange()
	{
		if(m_bDispFlickInfo){
			if(m_attackRangeDisp[(int)EAttackRangeType.eFLICK_UP])
			{
				m_attackRangeDisp[(int)EAttackRangeType.eFLICK_UP].UnDispRange();
				m_attackRangeDisp[(int)EAttackRangeType.eFLICK_UP].gameObject.SetActive(false);
			}
			
			if(m_attackRangeDisp[(int)EAttackRangeType.eFLICK_LEFT])
			{
				m_attackRangeDisp[(int)EAttackRangeType.eFLICK_LEFT].UnDispRange();
				m_attackRangeDisp[(int)EAttackRangeType.eFLICK_LEFT].gameObject.SetActive(false);
			}
			
	
			m_bDispFlickInfo = false;
		}
		
		DeleteAttackRangeCheck();	
	}

	/// <summary>
	/// Unlike the flick variant it does not check for null, so the caller must pass a type whose
	/// display exists.
	/// </summary>
	public void DispAttackRange(EAttackRangeType type)
	{
		m_attackRangeDisp[(int)type].gameObject.SetActive(true);
		m_attackRangeDisp[(int)type].DispRange();
	}

	/// <summary>
	/// Calls UnDispRange on every display that exists but leaves their game objects active.
	/// </summary>
	public void UnDispAttackRange()
	{
		foreach(BattleAttackRangeDispRoot disp in m_attackRangeDisp)
		{
			if(disp){
				disp.UnDispRange();
			}
		}
	}


	/// <summary>
	/// Heads for another character's current position and ground. m_onGround must be set, since its
	/// id is read without a check, and unlike SetMoveToGround the current ground is not released.
	/// </summary>
	public override void SetMoveToChara(BattleCharacter target)
	{
		SetState(EState.eMOVE);
		
		m_moveToChara = true;
		m_target = target.transform.position;
		
		SetMotion(CharaModel.ECharaMotion.eGO);
		
		m_targetGround = target.m_onGround;
		
		m_prevGroundId = m_onGround.GetGroundId();

		m_moveBlankTime = 0.3f;
	}
	
	/// <summary>
	/// The target sits 0.25 below the ground's origin. Moving right uses the back speed and any
	/// other direction the walk speed, with the same go motion in both cases. The old ground is
	/// freed so another character can take it while this one is in transit.
	/// </summary>
	public override void SetMoveToGround(BattleGround ground)
	{
		if(ground){
			SetState(EState.eMOVE);
			
			m_target = ground.transform.position;
			m_target.y -= 0.25f;
			
			EDir dir = GetDirection(m_target);
			SetDirection(dir);
			if(dir == EDir.eRIGHT){
				SetMotion(CharaModel.ECharaMotion.eGO);
			
				m_moveSpeed = GetMoveSpeed(EMoveType.eBACK);
			}
			else{
				SetMotion(CharaModel.ECharaMotion.eGO);
			
				m_moveSpeed = GetMoveSpeed(EMoveType.eWALK);
			}
			
			m_targetGround = ground;
			
			if(m_onGround){
				m_prevGroundId = m_onGround.GetGroundId();
				m_onGround.SetOnChara(null);
				m_onGround = null;
			}

			m_moveBlankTime = 0.3f;
		}
	}
	
	/// <summary>
	/// Enemies closer than 1 unit are ignored. The last player-zone ground is recorded before
	/// m_onGround is cleared, because SetLastGround ignores null.
	/// </summary>
	public override void SetMoveToEnemy(BattleCharacter target)
	{
		if(Vector3.Distance(target.transform.position, transform.position) < 1.0f){
			return;
		}
		
		SetState(EState.eMOVE);
		
		m_target = target.transform.position;

		
		EDir dir = GetDirection(m_target);
		SetDirection(dir);
		
		SetMotion(CharaModel.ECharaMotion.eRUN);
		m_moveSpeed = GetMoveSpeed(EMoveType.eRUN);
		
		ResetAttackState();
		
		SetLastGround(m_onGround);
		
		if(m_onGround){
			m_prevGroundId = m_onGround.GetGroundId();
			m_onGround.SetOnChara(null);
			m_onGround = null;
		}

		m_moveBlankTime = 0.3f;
	}
	
	/// <summary>
	/// The freeze model's direction enum is cast from EDir, which relies on the two enums having
	/// matching values.
	/// </summary>
	public void SetDirection(EDir dir)
	{
		m_dir = dir;
		m_model.SetDirection(dir);
		
		if(m_freezeModel){
			m_freezeModel.SetDirection((BattleFreezeModel.EDir)dir);
		}		
	}
	
	public void SetDirection(GameObject target)
	{
		EDir dir = GetDirection(target);
		m_dir = dir;
		m_model.SetDirection(dir);
		
		if(m_freezeModel){
			m_freezeModel.SetDirection((BattleFreezeModel.EDir)dir);
		}
	}


	/// <summary>
	/// Requires m_targetEnemy to be set, since its game object is read without a check.
	/// </summary>
	public void SetDirectionToEnemy()
	{
		EDir dir = GetDirection(m_targetEnemy.gameObject);
		m_dir = dir;
		m_model.SetDirection(dir);
		
		if(m_freezeModel){
			m_freezeModel.SetDirection((BattleFreezeModel.EDir)dir);
		}
	}

	public EDir GetDirection()
	{
		return m_dir;
	}

	/// <summary>
	/// Like SetMoveToGround but enters eJUMPIN. It leaves m_prevGroundId and the move grace time
	/// untouched.
	/// </summary>
	public void SetJumpIn(BattleGround ground)
	{
		if(ground){
			SetState(EState.eJUMPIN);
			
			m_target = ground.transform.position;
			m_target.y -= 0.25f;
			
			SetMotion(CharaModel.ECharaMotion.eJUMP);
			
			m_targetGround = ground;
			
			if(m_onGround){
				m_onGround.SetOnChara(null);
				m_onGround = null;
			}
		}
	}
	
	/// <summary>
	/// No retargeting while dead, stunned, frozen, charging or in a heavy attack. An enemy is
	/// accepted when the player has no target or touches its current target. SetState runs before
	/// the assignment, so entering eATTACK does not wipe the new target.
	/// </summary>
	public void OnTriggerEnter(Collider other)
	{
		//死んでたらスルー
		if(IsDead() || IsStan()){
			return;
		}
		
		if(	m_state == EState.eDIRECT_ATTACK	||
			m_state == EState.eHEAVY_ATTACK_LEFT||
			m_state == EState.eHEAVY_ATTACK_UP	||
			m_state == EState.eHEAVY_ATTACK_WAIT||
			m_state == EState.eHEAVY_ATTACK_INPUT||
			m_state == EState.eFROZEN			)
		{
			return;
		}
		
		if(other.gameObject.CompareTag("BattleEnemy")){
			if(!m_targetEnemy 
				||  m_targetEnemy.gameObject == other.gameObject)
			{
				
				// During a special attack only the target changes; otherwise a player that was
				// moving while waiting to attack drops to the stay motion before switching to
				// eATTACK.
				if(m_state != EState.eSP_ATTACK){
					if ( m_bAttackWait && m_state == EState.eMOVE ) {
						SetMotion(CharaModel.ECharaMotion.eSTAY);
					}
					SetState(EState.eATTACK);
				}
			
				m_targetEnemy = other.gameObject.GetComponent<BattleEnemy>();
			}
		}
	}

	/// <summary>
	/// Same gates as OnTriggerEnter plus the move grace period. It only acquires an enemy when
	/// there is no target at all, so staying in contact never swaps an existing target.
	/// </summary>
	void OnTriggerStay(Collider other)
	{
		//死んでたらスルー
		if(IsDead() || IsStan()){
			return;
		}
		
		if(	m_state == EState.eDIRECT_ATTACK	||
			m_state == EState.eHEAVY_ATTACK_LEFT||
			m_state == EState.eHEAVY_ATTACK_UP	||
			m_state == EState.eHEAVY_ATTACK_WAIT||
			m_state == EState.eHEAVY_ATTACK_INPUT||
			m_state == EState.eFROZEN			)
		{
			return;
		}

		if(m_moveBlankTime > 0.0f) {
			return;
		}

		if(other.gameObject.CompareTag("BattleEnemy"))
		{
			if (!m_targetEnemy) {
				if(m_state != EState.eSP_ATTACK){
					if ( m_bAttackWait && m_state == EState.eMOVE ) {
						SetMotion(CharaModel.ECharaMotion.eSTAY);
					}
					SetState(EState.eATTACK);
				}
			
				m_targetEnemy = other.gameObject.GetComponent<BattleEnemy>();
			}
		}
	}
	
	public virtual void OnTriggerExit(Collider other)
	{	
		
	}


	/// <summary>
	/// Marks this player as selected: a grey add-colour fade on the model, the shared target marker
	/// tinted by the weapon's main element and parented here at scale 2, and the heal and status
	/// item UI turned off.
	/// </summary>
	public void SetTarget(bool flick = false)
	{
		if(m_addColor == null){
			m_addColor = gameObject.AddComponent<AddColor>();
			m_addColor.Play(AddColor.EFadeType.eFADE_OUT, new Color(0.5f, 0.5f, 0.5f, 0.5f), 0.5f, false);
		}
		
		m_battleMain.m_targetMarker.SetTarget(this.GetMainAtkElement(), flick);
		m_battleMain.m_targetMarker.transform.position = this.transform.position;
		m_battleMain.m_targetMarker.transform.parent = transform;
		m_battleMain.m_targetMarker.transform.localScale = new Vector3(2.0f, 2.0f, 2.0f);
		
		m_battleMain.ActiveHealItem(false);
		m_battleMain.ActiveStatusItem(false);
		m_battleMain.SetHealItemSelect(false);
		m_battleMain.SetStatusItemSelect(false);
		
		m_charaInfo.SetSelect();
	}

	public void ActiveTarget(bool active)
	{
		m_battleMain.m_targetMarker.ActiveTarget(active);
	}

	/// <summary>
	/// Reverses SetTarget, and also hides every attack-range display.
	/// </summary>
	public void UnTarget()
	{
		if(m_addColor){
			GameObject.Destroy(m_addColor);
		}
		
		m_battleMain.m_targetMarker.UnTarget();
		
		m_charaInfo.UnSetSelect();
		UnDispAttackRange();
	}
	

	/// <summary>
	/// dist is the search radius and shrinks to each closer match, so the nearest enemy within it
	/// wins. Ties go to the later enemy because the test is &lt;=. Enemies that are not searchable
	/// or are still jumping in are skipped, and null is returned when none is in range.
	/// </summary>
	public BattleEnemy SearchNearestEnemy(float dist = 10000.0f)
	{
		BattleEnemy nearest = null;
		
		Vector3 pos = transform.position;
		for(int i=0; i<m_battleMain.m_enemyArray.Count; ++i){
			BattleEnemy enemy = m_battleMain.m_enemyArray[i];
			if(enemy){
				if(!enemy.IsSearchEnable()){
					continue;
				}
				if(enemy.IsState(EState.eJUMPIN)){
					continue;
				}
				
				float nDist = Vector3.Distance(pos, enemy.transform.position);
				if(nDist <= dist){
					dist = nDist;
					nearest = enemy;
				}
			}
		}
		
		return nearest;
	}

	public void SetSpAttackState(EAttackState state)
	{
		m_spAttackState = state;
	}
	
	/// <summary>
	/// damage arrives negative (OnDamage passes -damage), so AddShieldHp lowers shield HP. Only
	/// near-style attacks hit the shield unless force is set. At 0 or below the shield is removed,
	/// hidden and a break effect and sound play.
	/// </summary>
	public void DamageShield(int damage, SDamageInfo info, bool force = false)
	{
		if(m_bEquipShield) {
			if(info.battleStyle == EBattleStyle.eNEAR || force) {
				m_param.AddShieldHp(damage);
				if(m_param.GetShieldHp() <= 0) {
					m_bEquipShield = false;
					m_model.DispShield(false);
					SetEffect(EBattleEffect.eSHIELD_BREAK, 0.5f, -1f);
					
					Sound_Manager.SE.PlaySE(ESEActKind.eSHIELD_BREAK);
				}
			}
		}
	}
	
	/// <summary>
	/// Hits are ignored while dead, while the battle is in a no-damage state, or during the heavy
	/// attack wait, left and up states. HP is reduced with no floor, so it can go negative before
	/// the death check.
	/// </summary>
	public override int OnDamage(object value){
		if(IsDead()) {
			// 死亡判定
			return 0;
		}
		if(m_battleMain.IsNoDamageState()) {
			// ダメージを当てないステート
			return 0;
		}
		if(	m_state == EState.eHEAVY_ATTACK_WAIT	||
			m_state == EState.eHEAVY_ATTACK_LEFT	||
			m_state == EState.eHEAVY_ATTACK_UP		) 
		{
			// 必殺技中はダメージなし
			return 0;
		}
		
		SDamageInfo damageInfo = value as SDamageInfo;
		int damage = CalcDamage(damageInfo);
		
		m_param.m_hp -= damage;
		
		// The shield takes the same amount as HP, before any death handling.
		DamageShield(-damage, damageInfo);
		
		// Stun builds up only while not already stunned, so hits during a stun do not extend it.
		if(!IsStan()){
			m_stan += damageInfo.stan;
		}
		
		m_charaInfo.UpdateHp(-damage);
		
		m_battleMain.m_battleStats.DamageNum++;
		
		//凍っている間は状態異常ゲージを減らさない攻撃を受けるとカウント減らす
		m_alimentFreezeCount--;
		
		// Each ailment carried by the hit is rolled separately, and the status item UI is
		// refreshed after each one that lands.
		if(damageInfo.ailment != null)
		{
			foreach(BattleAilmentInfo i in damageInfo.ailment)
			{
				if(LotAilment(i))
				{
					SetStatusAilment(i.m_ailment);
					m_charaInfo.UpdateStatusItemSelect();
				}
			}
		}

		// Element affinity here only picks the style of the damage number; the damage itself was
		// already fixed by CalcDamage.
		EElementCompatible elementComp = BattleDefine.GetElementCompatible(damageInfo.element[0].m_element,GetDefElement(EElementPriority.eMAIN));
		BattleEleDamageNumber.Spawn(gameObject, -damage, damageInfo.critical, damageInfo.element[0].m_element, elementComp);

		m_model.SetShake(0.3f);
		m_freezeModel.SetShake(0.3f);
		
		// Death order: a pending heavy-attack charge is cancelled first, then ailments and stun
		// effects are cleared, the state becomes eDEAD, and the battle-wide selection is released
		// if it pointed here. The gauge is emptied and the collider shrunk so no further triggers
		// arrive.
		if	(0 >= m_param.m_hp) {
			// 死んでいる
			if( m_state == EState.eHEAVY_ATTACK_INPUT){
				CancelHeavyAttackInput();
			}
			
			RemoveAilment();
			DeleteStanEffect();
			
			SetMotion(CharaModel.ECharaMotion.eDOWN);
			SetState(EState.eDEAD);
			if(m_battleMain.m_selectedChara == this) {
				m_battleMain.m_selectedChara = null;
				m_battleMain.SetTargetLine(false, EElement.eNONE, EElement.eNONE);
			}
			UnTarget();
			
			m_bDead = true;
			
			Sound_Manager.VO.PlayBattleVoice(EVoiceBattleKind.eDEAD, m_param.m_charaId, false);
			
			m_battleMain.m_battleStats.DeadNum++;
			m_deadNum++;
			
			ResetSkillCharge();
			
			m_collider.radius = 0.002f;
			m_collider.height = 0.002f;
		} else {
			
			// Surviving reactions are checked in order: special attack and charging take no
			// reaction, enemy knockback hits push 1 unit and enter eKNOCK_BACK, and other
			// knockback hits push 0.5 and enter eDAMAGE. Otherwise a player not mid-attack checks
			// stun and may speak.
			if(m_state == EState.eSP_ATTACK) {
				// 必殺技中はダメージなし
			} else if (m_state == EState.eHEAVY_ATTACK_INPUT) {
				// 必殺技中はダメージなし
			} else if(damageInfo.type == EDamageType.eENEMY_KNOCKBACK) {
				SetMotion(CharaModel.ECharaMotion.eDAMAGE);
				m_knockBackPos = transform.position;
				m_knockBackPos.x += 1;
				SetState(EState.eKNOCK_BACK);
			}
			else if(damageInfo.knockBack) {
				m_model.SetMotion(CharaModel.ECharaMotion.eDAMAGE);
				m_knockBackPos = transform.position;
				m_knockBackPos.x += 0.5f;
				SetState(EState.eDAMAGE);
			} else if (m_attackState != EAttackState.eATTACKING && m_attackState != EAttackState.eWAIT){
				// Reaching 100 stun enters the stunned status. A hit taken while already stunned
				// resets the damage wait and pins the knockback target to the current position.
				if(m_stan >= 100){
					SetStanStatus();
				}
				else if(IsStan()){
					m_damageWait = 0.0f;
					m_knockBackPos = transform.position;
				}
				
				// Random.Range(0, 10) yields 0 to 9. Rolls 0, 2 and 4 play voice A, rolls 1, 3 and
				// 5 play voice B, and 6 to 9 stay silent, giving 30% each.
				int voiceType = Random.Range(0, 10);
				if(voiceType < 6){
					if(voiceType % 2 == 0){
						Sound_Manager.VO.PlayBattleVoice(EVoiceBattleKind.eDAMAGE_A, m_param.m_charaId, false);
					}
					else{
						Sound_Manager.VO.PlayBattleVoice(EVoiceBattleKind.eDAMAGE_B, m_param.m_charaId, false);
					}
				}
			}
		}
		
		if(damageInfo.effectType != 0){
			SetEffect(BattleDefine.GetHitEffect(damageInfo.effectType, damageInfo.element[0].m_element), 0.25f, -0.75f);
		}
		
		// Cleared on every hit that gets this far, so CalcDamage's ability checks only see an
		// attacker record set before this hit.
		m_enemyInfo = null;
		
		return damage;
	}
	
	/// <summary>
	/// Drops the current target and returns to idle when that enemy has ended or can no longer be
	/// searched.
	/// </summary>
	void UpdateTargetStatus()
	{
		if(!IsActionPossible()){
			return;
		}
			
        if(m_targetEnemy)
		{
			BattleEnemy targetEnemy = m_targetEnemy.GetComponent<BattleEnemy>();
			if(targetEnemy.m_state == EState.eEND){
				SetState(EState.eIDLE);
				m_targetEnemy = null;
				return;
			}
			
			
			if(!targetEnemy.IsSearchEnable()) {
				SetState(EState.eIDLE);
				m_targetEnemy = null;
				return;
			}
			
			if(m_state == EState.eDIRECT_ATTACK){
				//突撃中はサーチに引っかからない
				return;
			}
			
			Vector3 targetPos	= m_targetEnemy.transform.position;
			float dist			= Vector3.Distance(transform.position, targetPos);
			
			if(dist <= m_attackRange || targetEnemy.m_state == EState.eDEAD){
				return;
			}	
		}
	}
	
	/// <summary>
	/// The stop point is 0.5 short of the enemy on the player's side, and speed scales with
	/// distance; e.g. a 2.5-unit gap with the enemy to the right stops at 2.0 and moves at 3.6. A
	/// second call while already charging is ignored.
	/// </summary>
	public void SetDirectAttack(BattleEnemy enemy)
	{
		if(!IsActionPossible()){
			return; 
		}
		
		if(IsState(EState.eDIRECT_ATTACK)){
			return;
		}
		
		m_target = enemy.transform.position;
		
		EDir dir = GetDirection(enemy.gameObject);
		SetDirection(enemy.gameObject);
		
		if	( dir == EDir.eRIGHT) {
			m_target.x -= 0.5f;
		} else {
			m_target.x += 0.5f;
		}
		
		m_targetEnemy = enemy;
		float dist = Vector3.Distance(m_target, transform.position);
		m_directAttackSpeed = (dist * 1.8f);
		
		SetMotion(CharaModel.ECharaMotion.eATTACK_2, true);
		SetState(EState.eDIRECT_ATTACK);
		Sound_Manager.SE.PlaySE(ESEActKind.eJUMP);
	}
	
	/// <summary>
	/// Cancelling the charge input first destroys the charge effect and passes through eIDLE before
	/// the flick state is entered.
	/// </summary>
	public void SetHeavyAttackLeft()
	{		
		CancelHeavyAttackInput();
		
		SetMotion(CharaModel.ECharaMotion.eFLICK_L, true);
		SetState(EState.eHEAVY_ATTACK_LEFT);
	}

	public void SetHeavyAttackUp()
	{
		CancelHeavyAttackInput();
		
		SetMotion(CharaModel.ECharaMotion.eFLICK_U, true);
		SetState(EState.eHEAVY_ATTACK_UP);
	}

	/// <summary>
	/// The target is cleared so the trigger callbacks cannot switch the player into attack while it
	/// charges. Any earlier charge effect is replaced by a new one 0.5 above the player, and the
	/// player faces left.
	/// </summary>
	public void SetHeavyAttackInput()
	{
		m_targetEnemy = null;
		SetMotion(CharaModel.ECharaMotion.eSKILL_0, false, 0.2f);
		SetState(EState.eHEAVY_ATTACK_INPUT);

		if(m_chargeEffect){
			Destroy(m_chargeEffect);
			m_chargeEffect = null;
		}

		Sound_Manager.SE.PlaySE(ESEBattleKind.eFLICK_CHARGE);
		EffectObject chargeEffect =	GameEffectManager.Instance.CreateEffect(EBattleEffect.eFLICK_CHARGE, gameObject);
		Vector3 pos = transform.position;
		pos.y += 0.5f;
		chargeEffect.SetPosition(pos);
		m_chargeEffect = chargeEffect.gameObject;
		
		SetDirection(EDir.eLEFT);
	}
	
	/// <summary>
	/// Setting eIDLE from the charge state also runs SetState's charge cleanup, so the long-press
	/// cancel and the target marker are handled there too.
	/// </summary>
	public void CancelHeavyAttackInput()
	{
		SetMotion(CharaModel.ECharaMotion.eSTAY, false, 0.2f);
		SetState(EState.eIDLE);
		
		if(m_chargeEffect){
			Destroy(m_chargeEffect);
			m_chargeEffect = null;
		}
	}
	
	/// <summary>
	/// eDEAD can only be left with force, as SetRevival does. Leaving the charge state, even to
	/// re-enter it, cancels the long press, destroys the charge effect and shows the target marker
	/// again.
	/// </summary>
	public override void SetState(EState state, bool force = false)
	{		
		if ( !force && m_state == EState.eDEAD ) { return; }
		
		if( m_state == EState.eHEAVY_ATTACK_INPUT){
			m_battleMain.LongPressCancel();
			if(m_chargeEffect){
				Destroy(m_chargeEffect);
				m_chargeEffect = null;
			}
			
			ActiveTarget(true);
		}
		m_state = state;
		// Entering eMOVE or eIDLE forgets the target enemy; eIDLE also restarts the idle timer.
		if(m_state == EState.eMOVE){
			Debug.Log("m_targetEnemy = null");
			m_targetEnemy = null;
		}
		if(m_state == EState.eIDLE){
			m_idleTime = 0;
			m_targetEnemy = null;
		}
		if(m_state == EState.eAI_CONTROL){
			m_aiState = EAIState.eINIT;
		}
	}
	
	public void SetCharaInfo(BattleCharaInfo info)
	{
		m_charaInfo = info;
	}
	
	/// <summary>
	/// Returns 0 when dead or on a miss (with a miss popup and sound); otherwise it returns what
	/// the target's OnDamage returned. Gauge is gained only when skillCharge is true: the weapon's
	/// charge times the flick gauge rate, truncated. For example 10 × 1.5 = 15, before
	/// AddSkillCharge applies its own battle-wide rate.
	/// </summary>
	public int SendDamage(BattleCharacter target, SDamageInfo info, bool skillCharge = true)
	{
		int damage = 0;
		
		if(IsDead()){
			return 0;
		}
		
		if(!AttackHitCheck()){
			//ミス
			BattleAttackMissUI.Spawn(target.gameObject);
			Sound_Manager.SE.PlaySE(ESEActKind.eMISS_N);
			
			return 0;
		}
		
		damage = target.OnDamage(info);
		
		if(skillCharge) {
			// 通常攻撃時はスキルチャージ加算
			MasterWeaponDetailinfo w = MasterWeaponDetailData.Find((int)GetWeaponType());
			int c = (int)(w.m_skillCharge*GetAbilityFlickGaugeUpRate ());
			AddSkillCharge(c);
		}
		
		return damage;
	}

	/// <summary>
	/// Works only when the player can act and the battle is in its main or special attack phase.
	/// Level and rate both use integer hundreds of charge, and the level is clamped to 1–3. For
	/// example 250 charge gives level 2 and rate 2 with 50 left on the gauge, while 80 gives level
	/// 1 and rate 0 with 80 left.
	/// </summary>
	public void SetSpAttack()
	{
		if(!IsActionPossible()){
			return;
		}
		
		if(m_battleMain.m_state != BattleMain.EState.eMAIN && m_battleMain.m_state != BattleMain.EState.eSP_ATTACK) {
			return;
		}
		SetState(EState.eSP_ATTACK);
		
		m_spAttackState = EAttackState.eNONE;
		
		//★スキルチャージで強さが変わる
		m_skillLevel = (m_param.m_skillCharge / 100);
		m_skillLevel = Mathf.Clamp(m_skillLevel, 1, 3);
		m_skillRate = (m_param.m_skillCharge / 100);
		
		m_param.m_skillCharge = (m_param.m_skillCharge % 100);
		
		m_charaInfo.UpdateSkillCharge(m_param.m_skillCharge);
		
		m_battleMain.StartSpAttack(this);
		
		SetDirection(EDir.eLEFT);
	}

	public void ResetAttackState()
	{
		m_attackDamageFrame = 0.0f;
		
		m_attackState = EAttackState.eNONE;
	}

	/// <summary>
	/// Curse turns the heal into 0 but still shows the curse effect and a 0 popup. HP is capped at
	/// max after the addition.
	/// </summary>
	public void SetHealHp(int heal, bool effect = true){
		if(IsDead()) {
			return;
		}
		if(effect) {
			SetEffect(EBattleEffect.eHEAL, 0.5f, -1f);
		}
		if(IsAilementStatus(EStatusAilment.eCURSE)) {
			SetEffect(EBattleEffect.eALIMENT_CURSE, 0.0f, -1f);
			heal = 0;
		
		}
		m_param.m_hp += heal;
		
		if(m_param.m_hp >= m_param.m_maxHp){
			m_param.m_hp = m_param.m_maxHp;
		}
		
		m_charaInfo.UpdateHp(heal);
	
		BattleHealNumber.Spawn(gameObject, heal);
	}

	public void SetRecoverStatus(bool effect = true)
	{
		if(IsDead()) {
			return;
		}
		
		if(effect) {
			SetEffect(EBattleEffect.eRECOVER, 0.5f, -1f);
		}
		RemoveAilment();
		
	}

	/// <summary>
	/// Heals half of max HP, truncated (e.g. 1001 gives 500), and spends one shared heal item only
	/// if any remain.
	/// </summary>
	public void UseHealItem()
	{
		if(IsDead()) {
			return;
		}
		
		if(m_battleMain.HealItem == 0){
			return;
		}
	
		SetHealHp((int)((float)m_param.m_maxHp * 0.5f));
		m_battleMain.HealItem--;
		m_battleMain.UpdateHealItemInfo();
	
		Sound_Manager.SE.PlaySE(ESEActKind.eITEM_USE);
	}

	/// <summary>
	/// Clears all ailments and spends one shared refresh item only if any remain.
	/// </summary>
	public void UseStatusItem()
	{
		if(IsDead()) {
			return;
		}
		if(m_battleMain.RefreshItem == 0){
			return;
		}
		
		SetRecoverStatus();
		m_battleMain.RefreshItem--;
		m_battleMain.UpdateRefreshItemInfo();

		Sound_Manager.SE.PlaySE(ESEActKind.eITEM_USE);
	}
	
	public void SetWin()
	{
		if(IsDead()) {
			return;
		}
		SetMotion(CharaModel.ECharaMotion.eWINNER);
	}

	/// <summary>
	/// The gain is first scaled by the battle's SkillAddRate and truncated, then the gauge is
	/// capped at scSkillGaugeMax; e.g. 15 at rate 1.5 adds 22.
	/// </summary>
	public void AddSkillCharge(int skill)
	{
		if(IsDead()) {
			return;
		}
		// ウェールアビリティを考慮
		skill = (int)(skill * m_battleMain.SkillAddRate);
		m_param.m_skillCharge += skill;
		
		if(m_param.m_skillCharge >= BattleDefine.scSkillGaugeMax){
			m_param.m_skillCharge = BattleDefine.scSkillGaugeMax;
		}

		m_charaInfo.UpdateSkillCharge(m_param.m_skillCharge);
	}
	
	public void ResetSkillCharge()
	{
		m_param.m_skillCharge = 0;
		m_charaInfo.UpdateSkillCharge(m_param.m_skillCharge);
	}
	
	public bool IsHpMax()
	{
		return m_param.m_hp == m_param.m_maxHp;
	}

	public void DispSkillEmpty()
	{
		m_charaInfo.EmptySkillGauge();
	}

	private void ExecDead()
	{
		switch (m_deadState){
		case EDeadState.eNONE:
			break;
		case EDeadState.eINIT:
			m_deadState = EDeadState.eMOVE;
			break;
		case EDeadState.eMOVE:	
			break;
		case EDeadState.eEND:
			break;
		}
	}
	
	/// <summary>
	/// For each living, non-moving teammate within scAdjustDistance, both players are nudged apart
	/// in y and z at 0.35 units per second each. An equal coordinate pushes the other player up and
	/// this one down. Each player runs this too, so a close pair moves twice per step.
	/// </summary>
	void AdjustPosition(){
		//移動中　突撃時はスルー
		if(m_state == EState.eMOVE || m_state == EState.eDIRECT_ATTACK){
			return;
		}
		
		foreach(BattlePlayer player in m_battleMain.m_playerArray)
		{
			if(player == this){
				continue;
			}
			if(player.IsDead()){
				continue;
			}
			
			if(this.IsDead()){
				break;
			}
			
			//移動中　突撃時はスルー
			if(player.m_state == EState.eMOVE || player.m_state == EState.eDIRECT_ATTACK){
				continue;
			}
			Vector3 diff = this.transform.position - player.transform.position;
			float len = Vector3.Distance(this.transform.position, player.transform.position);
			
			if(len <= scAdjustDistance){
				
				float adjustY = 0.35f;
				float adjustZ = 0.35f;
				

				if(diff.y > 0) {
					adjustY*= -1.0f;
				}
				if(diff.z > 0) {
					adjustZ*= -1.0f;
				}
				// In FixedUpdate, Time.deltaTime returns the fixed step, so the nudge rate does
				// not depend on frame rate.
				player.MovePosition(new Vector3(0.0f, adjustY * Time.deltaTime, adjustZ * Time.deltaTime));
				this.MovePosition(new Vector3(0.0f, -adjustY * Time.deltaTime, -adjustZ * Time.deltaTime));
			}
		}
	}
	
	
	void FixedUpdate()
	{
		// A sleeping rigidbody stops receiving OnTriggerStay, so waking it every physics step
		// keeps enemy contact detection running while the player stands still.
		rigidbody.WakeUp();
		AdjustPosition();
	}

	/// <summary>
	/// Moves the transform directly rather than through the rigidbody.
	/// </summary>
	void MovePosition(Vector3 vec)
	{
		transform.position += vec;
	}
	
	public void DispAbilltyInfo(bool assist)
	{
		m_abilityInfo.DispAbility(assist);	
	}

	/// <summary>
	/// Spawns the flick target-area collider for each requested direction, placed at the player's
	/// position plus the skill's target offset and not parented to the player. The list for that
	/// direction is cleared before Init fills it.
	/// </summary>
	public void SetAttackRangeCheck(bool up, bool left)
	{
		if(left){
			BattleFlickSkillInfo skillInfo = m_param.m_flickSkillInfo[(int)BattleCharaParam.EFlickAttackType.eLEFT];
			string path = "battle/flick/AtkTarget_F_" + skillInfo.m_colName;
			GameObject prefab = (AssetBundleManager.Get(path)[0] as GameObject);
			GameObject instance = Instantiate(prefab) as GameObject;
			m_attackChk[(int)BattleCharaParam.EFlickAttackType.eLEFT] = instance.GetComponent<BattleAreaColRoot>();
			
			Vector3 pos = gameObject.transform.position;
			instance.transform.position = pos + new Vector3(skillInfo.m_targetX, skillInfo.m_targetY, skillInfo.m_targetZ);
			m_flickLeftList.Clear();
			m_attackChk[(int)BattleCharaParam.EFlickAttackType.eLEFT].Init(this, BattleTargetAreaCol.EAreaType.eFLICK_L);
			
			// 回復範囲情報
			if(skillInfo != null){
				// For a heal area, skill type 5 marks a revival heal and any other type a plain
				// heal.
				if (m_attackChk[(int)BattleCharaParam.EFlickAttackType.eLEFT].m_bHeal) {
					BattleHealAreaCol.EHealType healType = BattleHealAreaCol.EHealType.eREVIVAL;
					BattleTargetAreaCol.EAreaType areaType = BattleTargetAreaCol.EAreaType.eFLICK_L;
					switch (skillInfo.m_type) {
					case 5: // HpWithRevival(死亡回復＋フリックのみ(極大))
						healType = BattleHealAreaCol.EHealType.eREVIVAL;
						areaType = BattleTargetAreaCol.EAreaType.eFLICK_L;
						break;
					default:
						healType = BattleHealAreaCol.EHealType.eHEAL;
						areaType = BattleTargetAreaCol.EAreaType.eFLICK_L;
							break;
					}
					m_attackChk[(int)BattleCharaParam.EFlickAttackType.eLEFT].SetHealInfo(healType, areaType);
				}
			}
		}
		
		if(up){
			BattleFlickSkillInfo skillInfo = m_param.m_flickSkillInfo[(int)BattleCharaParam.EFlickAttackType.eUP];
			string path = "battle/flick/AtkTarget_F_" + skillInfo.m_colName;
			GameObject prefab = (AssetBundleManager.Get(path)[0] as GameObject);
			GameObject instance = Instantiate(prefab) as GameObject;
			m_attackChk[(int)BattleCharaParam.EFlickAttackType.eUP] = instance.GetComponent<BattleAreaColRoot>();
			
			Vector3 pos = gameObject.transform.position;
			instance.transform.position = pos + new Vector3(skillInfo.m_targetX, skillInfo.m_targetY, skillInfo.m_targetZ);
			m_flickUpList.Clear();
			m_attackChk[(int)BattleCharaParam.EFlickAttackType.eUP].Init(this, BattleTargetAreaCol.EAreaType.eFLICK_U);

			if(skillInfo != null){
				if (m_attackChk[(int)BattleCharaParam.EFlickAttackType.eUP].m_bHeal) {
					BattleHealAreaCol.EHealType healType = BattleHealAreaCol.EHealType.eREVIVAL;
					BattleTargetAreaCol.EAreaType areaType = BattleTargetAreaCol.EAreaType.eFLICK_U;
					switch (skillInfo.m_type) {
					case 5: // HpWithRevival(死亡回復＋フリックのみ(極大))
						healType = BattleHealAreaCol.EHealType.eREVIVAL;
						areaType = BattleTargetAreaCol.EAreaType.eFLICK_U;
						break;
					default:
						healType = BattleHealAreaCol.EHealType.eHEAL;
						areaType = BattleTargetAreaCol.EAreaType.eFLICK_U;
							break;
					}
					m_attackChk[(int)BattleCharaParam.EFlickAttackType.eUP].SetHealInfo(healType, areaType);
				}
			}
		}
	}

	/// <summary>
	/// Destroys the markers of every listed target and then the area roots for both directions; the
	/// lists themselves are not cleared here.
	/// </summary>
	public void DeleteAttackRangeCheck()
	{
		if(m_attackChk[(int)BattleCharaParam.EFlickAttackType.eLEFT])
		{
			foreach(BattleTargetAreaCol.FlickTargetInfo i in m_flickLeftList) {
				if( i.marker && i.marker.gameObject ) {
					Destroy(i.marker.gameObject);
				}
			}
			Destroy(m_attackChk[(int)BattleCharaParam.EFlickAttackType.eLEFT].gameObject);
		}

		if(m_attackChk[(int)BattleCharaParam.EFlickAttackType.eUP])
		{
			foreach(BattleTargetAreaCol.FlickTargetInfo i in m_flickUpList) {
				if( i.marker && i.marker.gameObject ) {
					Destroy(i.marker.gameObject);
				}
			}
			Destroy(m_attackChk[(int)BattleCharaParam.EFlickAttackType.eUP].gameObject);
		}
	}

	public void FadeOut(float fadeTime, float delay = 0f)
	{
		m_model.FadeOut(fadeTime, delay);
	}

	public void FadeIn(float fadeTime, float delay = 0f)
	{
		m_model.FadeIn(fadeTime, delay);
	}

	/// <summary>
	/// Does nothing unless dead. m_bDead is cleared before SetHealHp and AddSkillCharge because
	/// both return early for a dead player. HP is zeroed first so the heal sets it exactly; the
	/// max-revival ability raises it to full HP and the gauge ability fills the gauge.
	/// </summary>
	public void SetRevival(int hp)
	{
		if(!IsDead()) {
			return;
		}
		m_collider.height = m_defColHeight;
		m_collider.radius = m_defColRadius;

		m_bDead = false;
		m_deadState = EDeadState.eNONE;
		SetState(EState.eIDLE,true);
		SetMotion(CharaModel.ECharaMotion.eSTAY);
		
		EffectObject rivivalEffect =GameEffectManager.Instance.CreateEffect(EBattleEffect.eRIVIVAL, gameObject);
		Vector3 pos = transform.position;
		// The effect is placed one unit back in z and 0.5 up, so it appears in front of and above
		// the body.
		pos.z--;
		pos.y += 0.5f;
		rivivalEffect.SetPosition(pos);
		
		m_param.m_hp = 0;
		if(AbilityEffectRevivalMax()) {
			hp = m_param.m_maxHp;
		}
		if(AbilityEffectRevivalSkillGaugeMax()) {
			this.AddSkillCharge(BattleDefine.scSkillGaugeMax);
		}
		
		SetHealHp(hp, false);
		
		Sound_Manager.VO.PlayBattleVoice(EVoiceBattleKind.eRECOVER, m_param.m_charaId, false);
	}
	
	public void SetBuff()
	{
		EffectObject rivivalEffect = GameEffectManager.Instance.CreateEffect(EBattleEffect.eFLICK_HARP_UP, gameObject);
		Vector3 pos = transform.position;
		pos.z--;
		pos.y += 0.5f;
		rivivalEffect.SetPosition(pos);
	}

	/// <summary>
	/// Never kills: nothing happens at 1 HP or below, and damage is cut so at least 1 HP remains.
	/// For example with max HP 1000 and a rate giving 50, HP 30 drops to 1 and 29 is shown.
	/// </summary>
	public void VolcanoDamage()
	{
		if(IsDead()) {
			return;
		}
		
		if(m_param.m_hp <= 1) {
			return;
		}
		
		int damage = Mathf.RoundToInt( m_param.m_maxHp * BattleDefine.scVolcanoDamageRate );

		//最低体力保障
		if(m_param.m_hp - damage <= 1){
			damage = m_param.m_hp - 1;
			m_param.m_hp = 1;
		}
		else{
			m_param.m_hp -= damage;
		}
		
		m_charaInfo.UpdateHp(-damage);
		
		BattleTerrainDamageNumber.Spawn(gameObject, -damage, BattleTerrainDamageNumber.ENumberType.eVOLCANO);
	}
	
	/// <summary>
	/// Only the volcano does anything per call; the desert acts once in SetTerrainEffect and the
	/// cave through GetAtkAccuracy.
	/// </summary>
	public void UpdateTerrainEffect()
	{
		ETerrainEffect eff = m_terrainEffect;
		
		switch (eff) {
		case ETerrainEffect.eNONE:
			break;
		case ETerrainEffect.eVOLCANO:
			VolcanoDamage();
			break;
		}
	}
	
	/// <summary>
	/// Same floor rule as the volcano, using the poison rate of max HP, plus the poison effect.
	/// </summary>
	protected override void AlimentPoisonDamage()
	{
		if(IsDead()) {
			return;
		}
		
		if(m_param.m_hp <= 1) {
			return;
		}
		
		int damage = Mathf.RoundToInt( m_param.m_maxHp * BattleDefine.scPoisonDamageRate );

		//MaxHpに対してに一定割合
		if(m_param.m_hp - damage <= 1){
			damage = m_param.m_hp - 1;
			m_param.m_hp = 1;
		}
		else{
			m_param.m_hp -= damage;
		}
		
		m_charaInfo.UpdateHp(-damage);
		
		BattleTerrainDamageNumber.Spawn(gameObject, -damage, BattleTerrainDamageNumber.ENumberType.ePOISON);
		
		SetEffect(EBattleEffect.eALIMENT_POISON, 0.5f, -1f);
		
	}
	
	/// <summary>
	/// Same floor rule with the burn rate and the burn effect.
	/// </summary>
	protected override void AlimentBurnDamage()
	{
		if(IsDead()) {
			return;
		}
		
		if(m_param.m_hp <= 1) {
			return;
		}
		
		int damage = Mathf.RoundToInt( m_param.m_maxHp * BattleDefine.scBurnDamageRate );

		//最低体力保障
		if(m_param.m_hp - damage <= 1){
			damage = m_param.m_hp - 1;
			m_param.m_hp = 1;
		}
		else{
			m_param.m_hp -= damage;
		}
		
		m_charaInfo.UpdateHp(-damage);
		
		BattleTerrainDamageNumber.Spawn(gameObject, -damage, BattleTerrainDamageNumber.ENumberType.eBURN);
		
		SetEffect(EBattleEffect.eALIMENT_BURN, 0.5f, -1f);
		
	}

	/// <summary>
	/// Sends a 5000-attack hit through the normal OnDamage path, so defence, shields and damage
	/// guarantees still apply.
	/// </summary>
	public void DebugDead()
	{
		SDamageInfo damageInfo = new SDamageInfo();
		
		damageInfo.damage = 5000;
		damageInfo.effectType = EHitEffectType.eNONE;
		damageInfo.knockBack = false;
		damageInfo.stan = 0;
		damageInfo.type = EDamageType.ePLAYER;
		damageInfo.atkType = EAttackType.eSLASH;
		damageInfo.critical = false;
		
		OnDamage(damageInfo);
	}	

	/// <summary>
	/// An equipped terrain-immunity ability leaves m_terrainEffect unchanged. The desert multiplies
	/// the move speed rate each time it is set.
	/// </summary>
	public void SetTerrainEffect(ETerrainEffect eff)
	{
		if(AbilityEffectTerrain()) {
			return;
		}
		
		m_terrainEffect = eff;
		
		switch (eff) {
		case ETerrainEffect.eNONE:
			break;
		case ETerrainEffect.eDESERT:
			m_moveSpeedRate *= BattleDefine.scDesertSpeedRate;
			break;
		}
	}
	
	/// <summary>
	/// Only grounds of type ePLAYER_ZONE are remembered; enemy-side or null grounds leave
	/// m_lastGroundId as it was.
	/// </summary>
	public void SetLastGround(BattleGround ground)
	{
		if(ground == null){
			return;
		}
		
		if(ground.GetGroundType() == BattleGround.EGroundType.ePLAYER_ZONE){
			//現在のグラウンドを保管する
			m_lastGroundId = ground.GetGroundId();
		}
	}
	
	public EEquipmentType GetWeaponType()
	{
		return m_param.m_weaponInfo.GetWeaponType();
	}
	
	public EAttackType GetWeaponAtkType()
	{
		return m_param.m_weaponInfo.GetWeaponAtkType();
	}
	
	public EHandType GetWeaponHandType()
	{
		return m_param.m_weaponInfo.GetWeaponHandType();
	}
	
	public EElement GetMainAtkElement()
	{
		return m_param.m_weaponInfo.GetMainAtkElement();
	}
	
	public BattleElementInfo[] GetAtkElement()
	{		
		return m_param.m_weaponInfo.GetAtkElement();
	}	

	public int GetWeaponAtk()
	{
		return m_param.m_weaponInfo.GetAtk();
	}
	
	/// <summary>
	/// Accuracy of 100 or more always hits. Otherwise Random.Range(1, 101) yields 1 to 100 and the
	/// hit lands when the roll is at or below the accuracy, so 70 hits 70% of the time.
	/// </summary>
	public override bool AttackHitCheck()
	{
		if(this.GetAtkAccuracy() >= 100){
			return true;
		}
		
		int random = Random.Range(1, 101);
		if(random <= this.GetAtkAccuracy()){
			return true;	
		}
		
		return false;
	}
	
	/// <summary>
	/// Base speed for the move type, times m_moveSpeedRate, times the slow rate while slowed; an
	/// unknown move type gives 0.
	/// </summary>
	private float GetMoveSpeed(EMoveType type)
	{
		float result = 0f;
		switch(type){
		case EMoveType.eWALK:
			result = m_cWalkSpeed;
			break;
		case EMoveType.eBACK:
			result = m_cBackSpeed;
			break;
		case EMoveType.eRUN:
			result = m_cRunSpeed;
			break;
		}
				
		result *= m_moveSpeedRate;
		
		if(IsAilementStatus(EStatusAilment.eSLOW)){
			result *= BattleDefine.scSlowSpeedRate;
		}
		
		return result;
	}
	
	/// <summary>
	/// Starts at 100 and truncates after each factor; e.g. cave 0.8 and darkness 0.5 give 80 and
	/// then 40.
	/// </summary>
	public override int GetAtkAccuracy()
	{
		int rate = 100;
		
		if(m_terrainEffect == ETerrainEffect.eCAVE){
			rate = (int)((float)rate * BattleDefine.scCaveAtkAccruracyRate);
		}
		
		if(IsAilementStatus(EStatusAilment.eDARKNESS)){
			rate = (int)((float)rate * BattleDefine.scDarkAtkAccruracyRate);
		}
		
		return rate;
	}
	
	/// <summary>
	/// Expired ailments are collected first and removed afterwards, because m_statusAilment cannot
	/// be changed while it is being enumerated. Frozen also ends once the freeze count reaches 0,
	/// whatever its timer says.
	/// </summary>
	protected override void UpdateStatusAilmentRemain()
	{
		List<EStatusAilment> deleteList = new List<EStatusAilment>();
		
		foreach(EStatusAilment i in m_statusAilment)
		{
			m_statusAilmentRemain[(int)i] -= Time.deltaTime;
			if(m_statusAilmentRemain[(int)i] <= 0.0f)
			{
				deleteList.Add(i);
			}
		}
	
		//凍結中の場合 攻撃を受けた回数分 frozenの状態異常に合わない攻撃を受けることで凍る前の状態に戻る
		if ( m_statusAilment.Contains(EStatusAilment.eFROZEN) && m_alimentFreezeCount <= 0 ) {
			deleteList.Add(EStatusAilment.eFROZEN);
		}
		
		if(deleteList.Count > 0)
		{
			foreach(EStatusAilment i in deleteList)
			{
				if(m_statusAilment.Contains(i))
				{
					m_statusAilment.Remove(i);
					
					// Ending frozen swaps back to the normal model. A pending stun resumes as
					// eSTAN; otherwise the player goes idle with the damage motion when the count
					// is exactly 0 and the stay motion when it still has hits left.
					if(i == EStatusAilment.eFROZEN)
					{
						m_freezeModel.gameObject.SetActive(false);
						m_model.gameObject.SetActive(true);
						if (m_stanWait>0.0f) {
							// スタン中に復帰したら
							m_model.SetMotion(CharaModel.ECharaMotion.eDAUNTED);
							SetState(EState.eSTAN);
						} else {
							// フリーズダメージダメージ
							if ( m_alimentFreezeCount == 0 ) {
								m_model.SetMotion(CharaModel.ECharaMotion.eDAMAGE);
							} else {
								m_model.SetMotion(CharaModel.ECharaMotion.eSTAY);
							}
							SetState(EState.eIDLE);
						}
						SetEffect(EBattleEffect.eALIMENT_FROZEN_END, 0.5f, -1f);
					}
					else if(i == EStatusAilment.eSTONE)
					{
						m_model.SetRockTexture(false);
						m_model.SetMotion(CharaModel.ECharaMotion.eSTAY);
						SetState(EState.eIDLE);
						SetEffect(EBattleEffect.eALIMENT_ROCK_END, 0.5f, -1f);
					}
				}
			}
			m_charaInfo.UpdateStatusItemSelect();
		}
		
		// With no ailments left the ailment effect is destroyed and the item UI refreshed, which
		// happens every frame while the list stays empty.
		if(m_statusAilment.Count == 0){
			if(m_ailmentEffect){
				GameObject.Destroy(m_ailmentEffect);
			}
			
			m_charaInfo.UpdateStatusItemSelect();
		}
	}
	
	/// <summary>
	/// Frozen, stone, dead, stunned and eNO_ACT each block actions; Init leaves the player in
	/// eNO_ACT.
	/// </summary>
	public bool IsActionPossible()
	{
		bool ret = true;
		if (IsAilementStatus(EStatusAilment.eFROZEN) ||
			IsAilementStatus(EStatusAilment.eSTONE) ||
			IsDead() ||
			IsStan() ||
			IsState(EState.eNO_ACT)
			) 
		{	
			ret = false;
		}
		return ret;
	}
	
	public EElement GetAtkElement(EElementPriority prio)
	{
		return m_param.GetAtkElement(prio);
	}
	
	public EElement GetDefElement(EElementPriority prio)
	{	
		return m_param.GetDefElement(prio);
	}
	
	protected override void SetModelActive(bool active)
	{
		m_model.gameObject.SetActive(active);
	}
	
	protected override void MotionPause(bool pause)
	{
		m_model.MotionPause(pause);
	}
	
	protected override void SetRockTexture(bool active)
	{
		m_model.SetRockTexture(active);
	}
	
	protected override void SetFreeze(bool active)
	{
		m_freezeModel.SetFreeze(active);
	}
	
	protected override void SetStayMotion()
	{
		m_model.SetMotion(CharaModel.ECharaMotion.eSTAY);
	}
	
	protected override CharaParamBase GetCharaParam(){
		return this.m_param;
	}
	
	/// <summary>
	/// Attack is m_attackPower, times 1.2 for good equipment. Whale and leader multipliers each add
	/// their excess over 1 as a truncated amount, abilities add fractions of the boosted base, and
	/// a broken weapon keeps 20%. For example 100 → 120, whale 1.1 adds 12, and a 500-power ability
	/// adds 6, giving 138, or 27 when broken.
	/// </summary>
	public void SetBaseDamageInfo(SDamageInfo info,BattleCharacter enemy, bool direct = false,  bool critical = true, bool skill = false)
	{		
		float goodEquip = m_param.m_bGoodEquip ? 1.2f : 1.0f;
	 	float baseAtk = m_attackPower* goodEquip;
		float totalAtk = baseAtk;
		totalAtk += (int)(baseAtk*(m_battleMain.WhaleAtkAddRate -1.0f));
		totalAtk += (int)(baseAtk*(m_battleMain.m_leaderAtkUp -1.0f));

		foreach(Master.BattleAbilityInfo i in m_param.m_equipAbility){
			totalAtk += baseAtk* GetAbilityEffectDamageUp( i, enemy, info );
			totalAtk += baseAtk* GetAbilityEffectDamageUpAllyStyle( i, info );
		}
		foreach(Master.BattleAbilityInfo i in m_battleMain.m_leaderAbilityList){
			totalAtk += baseAtk* GetAbilityEffectDamageUpLeaderCondition( i, enemy, info );
		}

		//壊れていたらダメージを下げる
		if(IsWeaponBreak())
		{
			totalAtk *= 0.2f;
		}

		info.damage = (int)totalAtk;
		
		MasterWeaponDetailinfo w = MasterWeaponDetailData.Find((int)GetWeaponType());
		
		// The attack-type rate comes from the weapon master data; a direct attack swaps in the
		// direct rate. skill is checked last, so a direct skill hit is typed as ePLAYER_SP.
		info.atkTypeRate = w.m_normalAtkRate;
		
		if(direct){
			info.type = EDamageType.ePLAYER_DIRECT;
			info.atkTypeRate = w.m_directAtkRate;
		}
		
		if(skill) {
			info.type = EDamageType.ePLAYER_SP;
		}

		info.stan = w.m_stan;
		
		info.knockBack = m_bKnockBackAttack;
		
		SWeaponInfo weaponInfo = scWeaponInfo[(int)GetWeaponType()];
		
		info.atkType = GetWeaponAtkType();
				
		info.element = GetAtkElement();
		info.ailment = m_param.m_atkAilment;
		info.atkEquip = GetWeaponType();
		info.lv = m_param.m_lv;
		
		info.critical = critical;
		info.battleStyle = BattleDefine.GetBattleStyleType(GetWeaponType());
		info.player = this;
	}
	
	/// <summary>
	/// Rolls 0 to 99 and succeeds when the roll is at or below weapon critical plus ability and
	/// leader bonuses; a rate of 10 succeeds on rolls 0 through 10.
	/// </summary>
	public bool CheckCritical(BattleEnemy enemy,  SDamageInfo damageInfo)
	{
		bool isCritical = false;
		
		// 乱数をチェック
		int rand = Random.Range(0, 100);
		int abilityCritical = 0;
		
		foreach(Master.BattleAbilityInfo i in m_param.m_equipAbility){
			abilityCritical += (int)GetAbilityEffectCritical( i, enemy, damageInfo );
		}
		
		MasterWeaponDetailinfo w = MasterWeaponDetailData.Find((int)GetWeaponType());
		
		// クリティカル成功率を超えた
		int criticalRate = w.m_critical + abilityCritical + (int)m_battleMain.m_leaderCriticalUp; 		
		Debug.Log("CriticalRate:" + criticalRate);
		if(rand <= criticalRate){
			isCritical = true;	
		}
		else{
			isCritical = false;
		}
			
		return isCritical;
	}

	/// <summary>
	/// Defence is base defence plus total defence, plus the truncated leader excess and ability
	/// fractions of base defence, all scaled by the master base defence rate. Damage is attack
	/// minus defence, times 1.2 while frozen. A guarantee scaled by the level gap then sets a floor
	/// that applies only when defence is at least that floor.
	/// </summary>
	private int CalcDamage(SDamageInfo info)
	{
		float baseDefense = m_param.m_baseDef;
		float totalDef = baseDefense + m_param.m_totalDef;
		totalDef += (int)(baseDefense*(m_battleMain.m_leaderDefUp -1.0f));

		foreach(Master.BattleAbilityInfo i in m_param.m_equipAbility){
			totalDef += baseDefense* GetAbilityEffectDamageDown( i, m_enemyInfo, info );
			totalDef += baseDefense* GetAbilityEffectDamageDownAllyStyle( i, info );
		}
		foreach(Master.BattleAbilityInfo i in m_battleMain.m_leaderAbilityList){
			totalDef += baseDefense* GetAbilityEffectDamageDownLeaderCondition( i, m_enemyInfo, info );
		}

		totalDef *= MasterBattleData.BattleDataInfo.m_baseDefRate;

		float damage = info.damage - totalDef;
		
		//凍結は受けるダメージが 増加する
		if(IsAilementStatus(EStatusAilment.eFROZEN)) {
			damage *= 1.2f;
		}
		
		float defDamage = damage;
		float baseDamage = defDamage;

		// diff is defender level minus attacker level. At or above m_damageSecTop the top rate is
		// used, at or below m_damageSecUnder the under rate, and between them the rate is
		// interpolated linearly. For example, with bounds -10 and 10 and rates 0.1 and 0.5, a gap
		// of 0 gives 0.3.
		float diff = m_param.m_lv - info.lv;
		float rate = 0.3f;
		float hoshoValue = 0.0f;
		
		if(diff >= MasterBattleData.BattleDataInfo.m_damageSecTop){
			// ここの値以上の差の場合は、一定値保障
			rate = MasterBattleData.BattleDataInfo.m_damageSecTopRate;
			hoshoValue = (int)(info.damage*rate);
			// For example attack 200, defence 150 and rate 0.3 give a guarantee of 60; damage 50
			// is raised to 60 because defence 150 is at least 60.
			if(totalDef >= hoshoValue && defDamage <= hoshoValue){ defDamage = hoshoValue; }
		}else if(diff <= MasterBattleData.BattleDataInfo.m_damageSecUnder){
			// ここの値以下の差の場合は、一定値保障
			rate = MasterBattleData.BattleDataInfo.m_damageSecUnderRate;
			hoshoValue = (int)(info.damage*rate);
			if(totalDef >= hoshoValue && defDamage <= hoshoValue){ defDamage = hoshoValue; }
		}else{
			// その間は、比率保障
			float hoshoRate = Mathf.InverseLerp(MasterBattleData.BattleDataInfo.m_damageSecUnder, MasterBattleData.BattleDataInfo.m_damageSecTop, diff);
			rate = Mathf.Lerp(MasterBattleData.BattleDataInfo.m_damageSecUnderRate, MasterBattleData.BattleDataInfo.m_damageSecTopRate, hoshoRate);
			hoshoValue = (int)(info.damage*rate);
			if(totalDef >= hoshoValue && defDamage <= hoshoValue){ defDamage = hoshoValue; }
		}
		
		EElementCompatible elementComp = BattleDefine.GetElementCompatible(info.element[0].m_element,GetDefElement(EElementPriority.eMAIN));
		float elementRate = CalcElementCompatible(elementComp, info);
		// The technique bonus adds defDamage times the attack-type rate, so 60 at 0.2 adds 12 and
		// the expected damage is (60 + 12) × style × element = 72 at rates of 1.
		float per = defDamage * info.atkTypeRate;
		
		// スタイルの強弱
		EBattleStyle atkStyle = info.battleStyle;
		EBattleStyle defStyle = BattleDefine.GetBattleStyleType(m_param.m_weaponInfo.GetWeaponType());
		float styleRate = BattleDefine.GetStyleAtkRate(info.atkType, atkStyle, m_param.m_atkType, defStyle);
		BattleDefine.EStyleComp styleComp = BattleDefine.GetStyleAtkComp(info.atkType, atkStyle, m_param.m_atkType, defStyle);
		
		// クリティカル補正
		float criticalRate = 1.0f;
		
		float finalDamageDefault = ( (int)defDamage + per ) * styleRate * elementRate * criticalRate;
		
		if( styleComp == BattleDefine.EStyleComp.eGOOD ) {
			SetEffect(BattleDefine.scStyleElementEffect[(int)info.element[0].m_element], 0.5f, -1f);
		} else if( styleComp == BattleDefine.EStyleComp.eBEST ) {
			SetEffect(BattleDefine.scStyleElementEffect_L[(int)info.element[0].m_element], 0.5f, -1f);
		}
		
		// 盾補正
		float shieldRate = 1.0f;
		// Only shooting and magic hits are reduced by the shield rate; each such hit also counts
		// toward the battle's shield-guard total.
		if (m_bEquipShield ) {
			if (info.atkType == EAttackType.eSHOOTING || info.atkType == EAttackType.eMAGIC) {
				shieldRate = m_param.m_shieldDamageRate;
				SetEffect(EBattleEffect.eSHIELD_GUARD, 0.25f, -1f);
				m_battleMain.m_battleStats.ShieldGuardCount++;
			}
		}
		
		// 最終ダメージ
		float finalDamage = (int)finalDamageDefault*shieldRate;
		if(finalDamage <= 1){
			finalDamage = 1;
		}
		
        Debug.LogWarning(
            "Damage Player: " + (int)finalDamage
            + "\n[攻撃力] " + info.damage
            + "\n[防御力] " + totalDef
            + "\n[元ダメージ] " + baseDamage
            + "\n[レベル差] " + diff + " 攻撃側 : " + info.lv + " 防御側 : " + m_param.m_lv
            + "\n[保障]  割合 : " + rate + " 保障値 " + (int)hoshoValue
            + "\n[保障後ダメージ] " +  defDamage
            + "\n[技ボーナス] " + per
            + "\n[攻撃属性] " + info.element[0].m_element + " 属性値 " + info.element[0].m_power 
            + "\n[防御属性] " + GetDefElement(EElementPriority.eMAIN) + " 属性値 " + m_param.m_defElement[0].m_power
            + "\n[属性相性] " + elementComp + " 補正値 " + elementRate
            + "\n[攻撃側スタイル] " + atkStyle
            + "\n[攻撃側物理属性] " + info.atkType
            + "\n[防御側スタイル] " + defStyle
            + "\n[防御側物理属性] " + m_param.m_atkType
            + "\n[スタイル相性]  補正値 " + styleRate
            + "\n[クリティカル補正]  補正値 " + criticalRate
            + "\n[ダメージ期待値] " + (int)finalDamageDefault
            + "\n[盾補正]  補正値 " + shieldRate
            + "\n[最終ダメージ] " + (int)finalDamage
            + "\n"
        );
        return (int)finalDamage;
	}
	

	/// <summary>
	/// Returns the player to its start-of-battle condition on the start ground, with full base HP
	/// and any shield restored and the weapon repaired. With bContinue it also adds 100 gauge,
	/// capped at the maximum.
	/// </summary>
	public void Reset(bool bContinue = false)
	{
		ResetBase();
		
		m_collider.radius = m_defColRadius;
		m_collider.height = m_defColHeight;
		
		m_attackSpan = BattlePlayer.scWeaponInfo[(int)GetWeaponType()].attackSpan;
		m_attackPower = m_param.m_baseAtk + this.GetWeaponAtk();
		
		m_moveSpeedRate = 1.0f;
		
		m_dir = EDir.eLEFT;
		m_nearestEnemy = null;
		m_bKnockBackAttack = false;
		m_skillRate = 0.0f;
		m_skillLevel = 0;
		m_heavyAttackWait = 0.0f;
		m_bDead = false;
		m_chargeEffect = null;
		m_idleTime = 0;
		
		m_lastGroundId = 0;
		m_aiState = EAIState.eINIT;
		
		RemoveAilment();

		DeleteStanEffect();
		
		m_param.m_hp = m_param.m_baseHp;
		m_param.m_maxHp = m_param.m_baseHp;
		if (m_param.m_shieldHpMax > 0) {
			m_param.m_shieldHp = m_param.m_shieldHpMax;
			m_bEquipShield = true;
			m_model.DispShield(true);
		}
		
		SetMotion(CharaModel.ECharaMotion.eSTAY);
		
		SetGround(m_battleMain.m_ground[m_startGroundId]);
		SetLastGround(m_battleMain.m_ground[m_startGroundId]);
		
		m_charaInfo.UpdateHp(m_param.m_hp);
		
		if(bContinue){
			m_param.m_skillCharge += 100;
			if(m_param.m_skillCharge >= BattleDefine.scSkillGaugeMax){
				m_param.m_skillCharge = BattleDefine.scSkillGaugeMax;
			}
			m_charaInfo.UpdateSkillCharge(m_param.m_skillCharge);
		}
		
		SetWeaponBreak(false);
	}	
	
	/// <summary>
	/// Besides the shared stun setup it plays the daunted motion and drops the target, so the
	/// stunned player stops attacking.
	/// </summary>
	protected override void SetStanStatus()
	{
		base.SetStanStatus();
		
		m_model.SetMotion(CharaModel.ECharaMotion.eDAUNTED);
		
		m_targetEnemy = null;
	}

	/// <summary>
	/// Scales every attack element's power by rate, truncating each; e.g. 75 at 1.5 becomes 112.
	/// Null entries are skipped.
	/// </summary>
	public void AddAtkElementPow(float rate) {
		foreach(BattleElementInfo i in m_param.m_atkElement) {
			if(i != null) {
				i.m_power = (int)(i.m_power * rate);
			}
		}
	}
	
	public bool IsAtkAbilityCheck( ETermsAbility terms )
	{
		bool ret = false;
		switch ( terms ) {
		
		case ETermsAbility.eATK_DIRECT_ATTACK:
			break;
		}
		return ret;
	}
	
	/// <summary>
	/// Matches the battle's landform against the IN_* term; other terms give false.
	/// </summary>
	public bool IsCheckAbilityTerrain ( ETermsAbility terms )
	{
		bool ret = false;
		switch ( terms ) {
			case ETermsAbility.eIN_VOLCANO:
				if ( m_battleMain.m_landForm == EBattleLandform.eVOLCANO ) {
					ret = true;
				}
				break;
			case ETermsAbility.eIN_CAVE:
				if ( m_battleMain.m_landForm == EBattleLandform.eCAVE ) {
					ret = true;
				}
				break;
			case ETermsAbility.eIN_DECK:
				if ( m_battleMain.m_landForm == EBattleLandform.eDECK ) {
					ret = true;
				}
				break;
			case ETermsAbility.eIN_DESERT:
				if ( m_battleMain.m_landForm == EBattleLandform.eDESERT ) {
					ret = true;
				}
				break;
			case ETermsAbility.eIN_ICEBERG:
				if ( m_battleMain.m_landForm == EBattleLandform.eICEBERG ) {
					ret = true;
				}
				break;	
		}
		return ret;
	}
	
	// 自ゾーンにいるか
	public bool IsCheckAbilityInPlayerZone( ETermsAbility terms )
	{
		// The terms argument is not consulted; any player-zone ground counts.
		if( m_onGround == null ) {
			return false;
		}
		if( m_onGround.GetGroundType() == BattleGround.EGroundType.ePLAYER_ZONE ) {
			return true;
		}
		return false;
	}
	
	// 発動：突撃攻撃時時か
	public bool IsCheckAbilityDirectAttack( ETermsAbility terms, SDamageInfo info )
	{
		// True only for the direct-attack term on a hit built with direct set in
		// SetBaseDamageInfo.
		if ( terms == ETermsAbility.eATK_DIRECT_ATTACK && info.type == EDamageType.ePLAYER_DIRECT ) {
			return true;
		}
		return false;
	}
	
	// 発動：必殺技発動時か
	public bool IsCheckAbilitySpAttack( ETermsAbility terms, SDamageInfo info )
	{
		if ( terms == ETermsAbility.eSP_ATTACK && info.type == EDamageType.ePLAYER_SP ) {
			return true;
		}
		return false;
	}
	
	// 発動：クリティカルかどうか
	public bool IsCheckAbilityAtkCritical( ETermsAbility terms, SDamageInfo info )
	{
		// The AbilityEffect* helpers pass a null damage info, so a critical term is false there.
		if (info == null) {
			return false;
		}
		if ( terms == ETermsAbility.eCRITICAL && info.critical ) {
			return true;
		}
		return false;
	}
	
	// 発動：スキルが最大時
	public bool IsCheckAbilityAtkSkllChargeMax( ETermsAbility terms )
	{
		if ( terms == ETermsAbility.eMAX_SKILL_GAUGE && m_param.m_skillCharge >= BattleDefine.scSkillGaugeMax ) {
			return true;
		}
		return false;
	}
	
	// 発動：対象とする敵の状態異常
	public bool IsCheckAbilityEnemyAilment( ETermsAbility terms, BattleCharacter enemy )
	{
		// Stone is checked for the ENEMY_STATE_ROCK term; other terms give false.
		if ( enemy == null ) { Debug.LogWarning( "Enemy is Null" ); return false; }
	
		bool ret = false;
		switch ( terms ) {
		
			case ETermsAbility.eENEMY_STATE_PARALYSIS:
				if ( enemy.IsAilementStatus(EStatusAilment.ePARALYSIS) ) {
					ret = true;
				}
				break;
			case ETermsAbility.eENEMY_STATE_BURN:
				if ( enemy.IsAilementStatus(EStatusAilment.eBURN) ) {
					ret = true;
				}
				break;
			case ETermsAbility.eENEMY_STATE_POISON:
				if ( enemy.IsAilementStatus(EStatusAilment.ePOISON) ) {
					ret = true;
				}
				break;
			case ETermsAbility.eENEMY_STATE_DARKNESS:
				if ( enemy.IsAilementStatus(EStatusAilment.eDARKNESS) ) {
					ret = true;
				}
				break;
				
			case ETermsAbility.eENEMY_STATE_ROCK:
				if ( enemy.IsAilementStatus(EStatusAilment.eSTONE) ) {
					ret = true;
				}
				break;
		}
		return ret;
	}
	
	// 発動：対象とする敵の種族
	public bool IsCheckAbilityEnemySpecies( ETermsAbility terms, BattleCharacter enemy )
	{
		bool ret = false;
		
		if ( enemy == null ) { Debug.LogWarning( "Enemy is Null" ); return false; }
		// TO_ and FROM_ terms share a case, so one species check serves both attacking and being
		// attacked.
		BattleEnemy bEnemy = enemy.GetComponent<BattleEnemy>();
	
		switch ( terms ) {
		
		case ETermsAbility.eTO_TYPE_GOBLIN:
		case ETermsAbility.eFROM_TYPE_GOBLIN:
			if ( bEnemy.m_param.m_detailType == EEnemyDetailType.eGOBLIN ){
				ret = true;
			}
			break;
			
		case ETermsAbility.eTO_TYEP_CRAB:
		case ETermsAbility.eFROM_TYEP_CRAB:
			if ( bEnemy.m_param.m_detailType == EEnemyDetailType.eCRAB ){
				ret = true;
			}
			break;
			
		case ETermsAbility.eTO_TYPE_HARPY:
		case ETermsAbility.eFROM_TYPE_HARPY:
			break;
			
		case ETermsAbility.eTO_TYPE_HUMAN:
		case ETermsAbility.eFROM_TYPE_HUMAN:
			if ( bEnemy.m_param.m_detailType == EEnemyDetailType.eHUMAN ){
				ret = true;
			}
			break;
			
		case ETermsAbility.eTO_TYPE_LIZARD:
		case ETermsAbility.eFROM_TYPE_LIZARD:
			if ( bEnemy.m_param.m_detailType == EEnemyDetailType.eLIZARD ){
				ret = true;
			}
			break;
			
		case ETermsAbility.eTO_TYPE_SKELETON:
		case ETermsAbility.eFROM_TYPE_SKELETON:
			if ( bEnemy.m_param.m_detailType == EEnemyDetailType.eSKELETON ){
				ret = true;
			}
			break;
			
		case ETermsAbility.eTO_TYPE_WOLF:
		case ETermsAbility.eFROM_TYPE_WOLF:
			if ( bEnemy.m_param.m_detailType == EEnemyDetailType.eWOLF ){
				ret = true;
			}
			break;
			
		case ETermsAbility.eTO_TYPE_PLANT:
		case ETermsAbility.eFROM_TYPE_PLANT:
			if ( bEnemy.m_param.m_detailType == EEnemyDetailType.eRAFFLESIA ){
				ret = true;
			}
			break;
		}
		
		return ret;
	}
	
	// 発動：対象とする敵のLvが高いか
	public bool IsCheckAbilityLvHigh( ETermsAbility terms, BattleCharacter enemy )
	{
		if ( enemy == null ) { Debug.LogWarning( "Enemy is Null" ); return false; }
		BattleEnemy bEnemy = enemy.GetComponent<BattleEnemy>();
		
		// True when the enemy's level is strictly below this player's; enemy 8 against player 10
		// qualifies.
		if ( bEnemy.m_param.m_lv < m_param.m_lv ) {
			return true;
		}
		return false;
	}
	
	// 発動：対象とする敵のLvが低いか
	public bool IsCheckAbilityLvLow( ETermsAbility terms, BattleCharacter enemy )
	{
		if ( enemy == null ) { Debug.LogWarning( "Enemy is Null" ); return false; }
		BattleEnemy bEnemy = enemy.GetComponent<BattleEnemy>();
		
		// True when the enemy's level is strictly above this player's.
		if ( bEnemy.m_param.m_lv > m_param.m_lv ) {
			return true;
		}
		
		return false;
	}
	
	// 発動：自分のHPが10%以下か
	public bool IsCheckAbilityHp10Percent( ETermsAbility terms )
	{
		// Ratio of current to max HP; 90/1000 = 0.09 qualifies.
		float rate = (float)m_param.m_hp / (float)m_param.m_maxHp;
		
		if ( rate <= 0.1f ) {
			return true;
		}
		return false;
	}

	// 発動：自分のHPが50%以下か
	public bool IsCheckAbilityHp50Percent( ETermsAbility terms )
	{
		// Same ratio test with a 50% bound; 500/1000 qualifies.
		float rate = (float)m_param.m_hp / (float)m_param.m_maxHp;
		
		if ( rate <= 0.5f ) {
			return true;
		}
		return false;
	}
	
	// 発動：必殺技使用時
	public bool IsCheckAbilitySkillUse( ETermsAbility terms )
	{
		if ( terms == ETermsAbility.eSP_ATTACK ) {
			return true;
		}
		return false;
	}
	
	// 発動：自分のHPが最大か
	public bool IsCheckAbilityHpMax( ETermsAbility terms )
	{
		if ( m_param.m_maxHp == m_param.m_hp ) {
			return true;
		}
		return false;
	}
	
	// 発動：WAVE開始時か
	public bool IsCheckAbilityWaveStart( ETermsAbility terms )
	{
		if ( terms == ETermsAbility.eSTART_WAVE ) {
			return true;
		}
		return false;
	}
	
	// 発動：仲間がいないか
	public bool IsCheckAbilityNoMember( ETermsAbility terms )
	{
		// True when every other player is dead, and also when there are no other players.
		bool ret = true;
		
		foreach(BattlePlayer player in m_battleMain.m_playerArray)
		{
			if ( player == this ) {
				continue;
			}
			if(!player.IsDead()){
				ret = false;
				break;
			}
		}
		
		return ret;	
	}
	
	// 発動：死亡時か
	public bool IsCheckAbilityDead( ETermsAbility terms )
	{
		if ( terms == ETermsAbility.eMY_DEAD ) {
			return true;
		}
		return false;
	}
	
	// 発動：仲間死亡時か
	public bool IsCheckAbilityAllyDead( ETermsAbility terms )
	{
		// True as soon as any other player is dead.
		foreach(BattlePlayer player in m_battleMain.m_playerArray) 
		{
			if ( player == this ) {
				continue;
			}
			
			if ( player.IsDead() ) {
				return true;
			}
		}
		return false;
	}
	
	// 発動：死亡回復効果発動時か
	public bool IsCheckAbilityRevival( ETermsAbility terms )
	{
		if ( terms == ETermsAbility.eMY_REVIVAL ) {
			return true;
		}
		return false;
	}
	
	// 発動：回復アビリティ使用時か
	public bool IsCheckAbilityRecoverHp( ETermsAbility terms )
	{
		if ( terms == ETermsAbility.eRECOVERY_MY_HP ) {
			return true;
		}
		return false;
	}
	
	// スタン中か
	public bool IsCheckAbilityStan( ETermsAbility terms )
	{
		if ( terms == ETermsAbility.eMY_STATE_STAN && IsStan() ) {
			return true;
		}
		return false;
	}
	
	// 状態異常中
	public bool IsCheckAbilityAilment ( ETermsAbility terms )
	{
		// Each MY_STATE term checks the matching ailment on this player, and the ENEMY_STATE_ROCK
		// term checks stone on this player; any other term gives false.
		bool ret = false;
		
		switch( terms ) {
		
		case ETermsAbility.eMY_STATE_PARALYSIS:
			if ( IsAilementStatus( EStatusAilment.ePARALYSIS ) ) {
				ret = true;
			}
			break;
		case ETermsAbility.eMY_STATE_BURN:
			if ( IsAilementStatus( EStatusAilment.eBURN ) ) {
				ret = true;
			}
			break;
		case ETermsAbility.eMY_STATE_POISON:
			if ( IsAilementStatus( EStatusAilment.ePOISON ) ) {
				ret = true;
			}
			break;
		case ETermsAbility.eMY_STATE_DARKNESS:
			if ( IsAilementStatus( EStatusAilment.eDARKNESS ) ) {
				ret = true;
			}
			break;
		case ETermsAbility.eENEMY_STATE_ROCK:
			if ( IsAilementStatus( EStatusAilment.eSTONE ) ) {
				ret = true;
			}
			break;
		}
		
		return ret;
	}
	
	// 敵がBattleStyleか
	private bool IsEnemyBattleStyle( BattleEnemy enemy, EBattleStyle style ){
		// Logs a warning and returns false for a null enemy.
		bool ret = false;
		if ( enemy == null ) { Debug.LogWarning( "Enemy is Null" ); return false; }	
		if ( enemy.m_param.m_battleStyle == style ) {
			ret = true;
		}
		return ret;
	}
	
	// 敵の攻撃手段が同一か
	private bool IsEnemyAtkType( BattleEnemy enemy, EAttackType type ){
		bool ret = false;
		if ( enemy == null ) { Debug.LogWarning( "Enemy is Null" ); return false; }	
		if ( enemy.m_param.m_atkType == type ) {
			ret = true;
		}
		return ret;	
	}
	
	// 敵が盾を装備しているか
	private bool IsEnemyEquipShield( BattleCharacter enemy ){
		bool ret = false;
		if ( enemy == null ) { Debug.LogWarning( "Enemy is Null" ); return false; }	
		// Reads the enemy's shield flag through its BattleEnemy component.
		BattleEnemy bEnemy = enemy.GetComponent<BattleEnemy>();
		if ( bEnemy.m_bEquipShield ) {
			ret = true;
		}
		return ret;
	}
	
	// 発動：対象とする敵のスタイル
	public bool IsCheckAbilityEnemyStyle( ETermsAbility terms, BattleCharacter enemy )
	{
		// TO_ and FROM_ terms share each case. Combined styles need both the battle style and the
		// attack type to match, while the ALL terms check the style alone.
		bool ret = false;
		
		if ( enemy == null ) { Debug.LogWarning( "Enemy is Null" ); return false; }
		BattleEnemy bEnemy = enemy.GetComponent<BattleEnemy>();
	
		switch ( terms ) {
		
		// 対象が 遠射　の場合
		case ETermsAbility.eTO_LONG_SHOOTING:
		case ETermsAbility.eFROM_LONG_SHOOTING:
			if ( IsEnemyBattleStyle( bEnemy, EBattleStyle.eLONG ) && IsEnemyAtkType( bEnemy, EAttackType.eSHOOTING ) ) {
				ret = true;
			}
			break;
		// 対象が 遠魔　の場合
		case ETermsAbility.eTO_LONG_MAGIC:
		case ETermsAbility.eFROM_LONG_MAGIC:
			if ( IsEnemyBattleStyle( bEnemy, EBattleStyle.eLONG ) && IsEnemyAtkType( bEnemy, EAttackType.eMAGIC ) ) {
				ret = true;
			}
			break;
		// 対象が 遠全　の場合
		case ETermsAbility.eTO_LONG_ALL:
		case ETermsAbility.eFROM_LONG_ALL:
			if ( IsEnemyBattleStyle( bEnemy, EBattleStyle.eLONG )) {
				ret = true;
			}
			break;
			
		// 対象が 騎斬　の場合
		case ETermsAbility.eTO_KNIGHT_SLASH:
		case ETermsAbility.eFROM_KNIGHT_SLASH:
			if ( IsEnemyBattleStyle( bEnemy, EBattleStyle.eKNIGHT ) && IsEnemyAtkType( bEnemy, EAttackType.eSLASH ) ) {
				ret = true;
			}
			break;
		// 対象が 騎打　の場合
		case ETermsAbility.eTO_KNIGHT_STRIKE:
		case ETermsAbility.eFROM_KNIGHT_STRIKE:
			if ( IsEnemyBattleStyle( bEnemy, EBattleStyle.eKNIGHT ) && IsEnemyAtkType( bEnemy, EAttackType.eSTRIKE ) ) {
				ret = true;
			}
			break;
		// 対象が 騎突　の場合
		case ETermsAbility.eTO_KNIGHT_THRUST:
		case ETermsAbility.eFROM_KNIGHT_THRUST:
			if ( IsEnemyBattleStyle( bEnemy, EBattleStyle.eKNIGHT ) && IsEnemyAtkType( bEnemy, EAttackType.eTHRUST ) ) {
				ret = true;
			}
			break;
		// 対象が 騎全　の場合
		case ETermsAbility.eTO_KNIGHT_ALL:
		case ETermsAbility.eFROM_KNIGHT_ALL:
			if ( IsEnemyBattleStyle( bEnemy, EBattleStyle.eKNIGHT ) ) {
				ret = true;
			}
			break;
			
		// 対象が 近斬　の場合
		case ETermsAbility.eTO_NEAR_SLASH:
		case ETermsAbility.eFROM_NEAR_SLASH:
			if ( IsEnemyBattleStyle( bEnemy, EBattleStyle.eNEAR ) && IsEnemyAtkType( bEnemy, EAttackType.eSLASH ) ) {
				ret = true;
			}
			break;
		// 対象が 近打　の場合
		case ETermsAbility.eTO_NEAR_STRIKE:
		case ETermsAbility.eFROM_NEAR_STRIKE:
			if ( IsEnemyBattleStyle( bEnemy, EBattleStyle.eNEAR ) && IsEnemyAtkType( bEnemy, EAttackType.eSTRIKE ) ) {
				ret = true;
			}
			break;
		// 対象が 近突　の場合
		case ETermsAbility.eTO_NEAR_THRUST:
		case ETermsAbility.eFROM_NEAR_THRUST:
			if ( IsEnemyBattleStyle( bEnemy, EBattleStyle.eNEAR ) && IsEnemyAtkType( bEnemy, EAttackType.eTHRUST ) ) {
				ret = true;
			}
			break;
		// 対象が 近全　の場合
		case ETermsAbility.eTO_NEAR_ALL:
		case ETermsAbility.eFROM_NEAR_ALL:
			if ( IsEnemyBattleStyle( bEnemy, EBattleStyle.eNEAR ) ) {
				ret = true;
			}
			break;
		}
		
		return ret;
	}
	
	bool IsAtkType ( EAttackType type ) {
		// eNONE matches any attack type, which is how the ALL ally terms count every member of a
		// style.
		bool ret = false;
		if ( m_param.m_atkType == type ) {
			ret = true;
		} else if ( type == EAttackType.eNONE ) {
			ret = true;
		}
		return ret;
	}
	
	bool IsBattleStyle( EBattleStyle style ) {
		bool ret = false;
		// Battle style is derived from the equipped weapon type, not stored separately.
		EBattleStyle tmpStyle = BattleDefine.GetBattleStyleType( m_param.m_weaponInfo.GetWeaponType() );
		if ( tmpStyle == style ) {
			ret = true;
		}
		return ret;
	}
	
	// 発動：自キャラのスタイル
	public bool IsCheckAbilityBattleStyle( ETermsAbility terms )
	{
		// Same style and attack-type pairing as the enemy-style check, applied to this player's
		// own weapon.
		bool ret = false;
		
		switch ( terms ) {
		
		// 攻撃側が 遠射　の場合
		case ETermsAbility.eOWN_LONG_SHOOTING:
			if ( IsBattleStyle( EBattleStyle.eLONG ) && IsAtkType( EAttackType.eSHOOTING ) ) {
				ret = true;
			}
			break;
		// 攻撃側が 遠魔　の場合
		case ETermsAbility.eOWN_LONG_MAGIC:
			if ( IsBattleStyle( EBattleStyle.eLONG ) && IsAtkType( EAttackType.eMAGIC ) ) {
				ret = true;
			}
			break;
		// 攻撃側が 遠全　の場合
		case ETermsAbility.eOWN_LONG_ALL:
			if ( IsBattleStyle( EBattleStyle.eLONG ) ) {
				ret = true;
			}
			break;
			
		// 攻撃側が 騎斬　の場合
		case ETermsAbility.eOWN_KNIGHT_SLASH:
			if ( IsBattleStyle( EBattleStyle.eKNIGHT ) && IsAtkType( EAttackType.eSLASH ) ) {
				ret = true;
			}
			break;
		// 攻撃側が 騎打　の場合
		case ETermsAbility.eOWN_KNIGHT_STRIKE:
			if ( IsBattleStyle( EBattleStyle.eKNIGHT ) && IsAtkType( EAttackType.eSTRIKE ) ) {
				ret = true;
			}
			break;
		// 攻撃側が 騎突　の場合
		case ETermsAbility.eOWN_KNIGHT_THRUST:
			if ( IsBattleStyle( EBattleStyle.eKNIGHT ) && IsAtkType( EAttackType.eTHRUST ) ) {
				ret = true;
			}
			break;
		// 攻撃側が 騎全　の場合
		case ETermsAbility.eOWN_KNIGHT_ALL:
			if ( IsBattleStyle( EBattleStyle.eKNIGHT ) ) {
				ret = true;
			}
			break;
			
		// 攻撃側が 近斬　の場合
		case ETermsAbility.eOWN_NEAR_SLASH:
			if ( IsBattleStyle( EBattleStyle.eNEAR ) && IsAtkType( EAttackType.eSLASH ) ) {
				ret = true;
			}
			break;
		// 攻撃側が 近打　の場合
		case ETermsAbility.eOWN_NEAR_STRIKE:
			if ( IsBattleStyle( EBattleStyle.eNEAR ) && IsAtkType( EAttackType.eSTRIKE ) ) {
				ret = true;
			}
			break;
		// 攻撃側が 近突　の場合
		case ETermsAbility.eOWN_NEAR_THRUST:
			if ( IsBattleStyle( EBattleStyle.eNEAR ) && IsAtkType( EAttackType.eTHRUST ) ) {
				ret = true;
			}
			break;
		// 攻撃側が 近全　の場合
		case ETermsAbility.eOWN_NEAR_ALL:
			if ( IsBattleStyle( EBattleStyle.eNEAR ) ) {
				ret = true;
			}
			break;
		}
		
		return ret;
	}
	
	// 発動：攻撃時のアビリティステータス
	public bool IsCheckAtkAbilityStatus( Master.BattleAbilityInfo info, BattleCharacter enemy, SDamageInfo damageInfo )
	{
		// Dispatches on the ability's term to the matching predicate; terms that reach no
		// assignment, including those not listed, give false. Callers pass null enemy or damage
		// info when none applies, and the predicates that need them return false.
		ETermsAbility terms = info.GetTerm();
		bool ret = false;

		switch ( terms ) {

		case ETermsAbility.eATK_DIRECT_ATTACK:
			ret = IsCheckAbilityDirectAttack( terms, damageInfo );
			break;
		case ETermsAbility.eUPPER_MY_LEVEL:
			ret = IsCheckAbilityLvHigh( terms, enemy );
			break;
		case ETermsAbility.eCRITICAL:
			ret = IsCheckAbilityAtkCritical( terms, damageInfo );
			break;
		case ETermsAbility.eMAX_SKILL_GAUGE:
			ret = IsCheckAbilityAtkSkllChargeMax( terms );
			break;
		case ETermsAbility.eFINISH_ENEMY:
			// 未実装
			break;
		case ETermsAbility.eBATTLE_MY_AREA:
			ret = IsCheckAbilityInPlayerZone( terms );
			break;
		case ETermsAbility.eTO_TYPE_GOBLIN:
		case ETermsAbility.eTO_TYPE_HUMAN:
		case ETermsAbility.eTO_TYPE_SKELETON:
		case ETermsAbility.eTO_TYPE_LIZARD:
		case ETermsAbility.eTO_TYEP_CRAB:
		case ETermsAbility.eTO_TYPE_WOLF:
		case ETermsAbility.eTO_TYPE_HARPY:
		case ETermsAbility.eTO_TYPE_PLANT:
			ret = IsCheckAbilityEnemySpecies( terms, enemy );
			break;
		case ETermsAbility.eENEMY_STATE_PARALYSIS:
		case ETermsAbility.eENEMY_STATE_ROCK:
		case ETermsAbility.eENEMY_STATE_BURN:
		case ETermsAbility.eENEMY_STATE_POISON:
		case ETermsAbility.eENEMY_STATE_DARKNESS:
			ret = IsCheckAbilityEnemyAilment( terms, enemy );
			break;
		case ETermsAbility.eIN_VOLCANO:
		case ETermsAbility.eIN_DESERT:
		case ETermsAbility.eIN_ICEBERG:
		case ETermsAbility.eIN_CAVE:
		case ETermsAbility.eIN_DECK:
			ret = IsCheckAbilityTerrain( terms );
			break;
		
		// 遠距離攻撃
		case ETermsAbility.eFROM_TYPE_GOBLIN:
		case ETermsAbility.eFROM_TYPE_HUMAN:
		case ETermsAbility.eFROM_TYPE_SKELETON:
		case ETermsAbility.eFROM_TYPE_LIZARD:
		case ETermsAbility.eFROM_TYEP_CRAB:
		case ETermsAbility.eFROM_TYPE_WOLF:
		case ETermsAbility.eFROM_TYPE_HARPY:
		case ETermsAbility.eFROM_TYPE_PLANT:
			ret = IsCheckAbilityEnemySpecies( terms, enemy );
			break;
		case ETermsAbility.eATTACKED_FIRE_LONG_RANGE:
			// 未実装
			break;
		case ETermsAbility.eATTACKED_WATER_LONG_RANGE:
			// 未実装
			break;
		case ETermsAbility.eATTACKED_EARTH_LONG_RANGE:
			// 未実装
			break;
		case ETermsAbility.eATTACKED_LIGHT_LONG_RANGE:
			// 未実装
			break;
		case ETermsAbility.eATTACKED_DARK_LONG_RANGE:
			// 未実装
			break;
		case ETermsAbility.eUNDER_MY_LEVEL:
			ret = IsCheckAbilityLvLow( terms, enemy );
			break;
		case ETermsAbility.eATTACKED_LONG_RANGE:
			// 未実装
			break;
		case ETermsAbility.eATTACKED_CLOSE_RANGE:
			// 未実装
			break;
		case ETermsAbility.eFROM_LAST_WAVE_BOSS:
			// 未実装
			break;
		case ETermsAbility.eFROM_TYPE_GOBLIN_CLOSE_RANGE:
			// 未実装
			break;
		case ETermsAbility.eFROM_TYPE_HUMAN_CLOSE_RANGE:
			// 未実装
			break;
		case ETermsAbility.eFROM_TYPE_SKELETON_CLOSE_RANGE:
			// 未実装
			break;
		case ETermsAbility.eFROM_TYPE_LIZARD_CLOSE_RANGE:
			// 未実装
			break;
		case ETermsAbility.eFROM_TYEP_CRAB_CLOSE_RANGE:
			// 未実装
			break;
		case ETermsAbility.eFROM_TYPE_WOLF_CLOSE_RANGE:
			// 未実装
			break;
		case ETermsAbility.eFROM_TYPE_HARPY_CLOSE_RANGE:
			// 未実装
			break;
		case ETermsAbility.eFROM_TYPE_PLANT_CLOSE_RANGE:
			// 未実装
			break;
		
		// 自分のアビリティ	
		case ETermsAbility.eSP_ATTACK:
			ret = IsCheckAbilitySpAttack( terms, damageInfo );
			break;
		case ETermsAbility.eLESS_10PAR_MY_HP:
			ret = IsCheckAbilityHp10Percent( terms );
			break;
		case ETermsAbility.eMAX_MY_HP:
			ret = IsCheckAbilityHpMax( terms );
			break;
		case ETermsAbility.eSTART_WAVE:
			// 未実装
			break;
		case ETermsAbility.eNOT_HAVE_ALLY:
			// 未実装
			break;
		case ETermsAbility.eMY_DEAD:
			// 未実装
			break;
		// The revival term always passes, so revival-only effects apply whenever their effect is
		// queried.
		case ETermsAbility.eMY_REVIVAL:
			ret = true;
			break;
		case ETermsAbility.eALLY_DEAD:
			ret = IsCheckAbilityAllyDead( terms );
			break;
		case ETermsAbility.eDEFEAT_ENEMY:
			// 未実装
			break;
		case ETermsAbility.eRECOVERY_MY_HP:
			break;
		case ETermsAbility.eMY_STATE_POISON:
		case ETermsAbility.eMY_STATE_BURN:
		case ETermsAbility.eMY_STATE_SEALED:
		case ETermsAbility.eMY_STATE_CURSE:
		case ETermsAbility.eMY_STATE_PARALYSIS:
		case ETermsAbility.eMY_STATE_DARKNESS:
		case ETermsAbility.eMY_STATE_SLOW:
			ret = IsCheckAbilityAilment( terms );
			break;
		case ETermsAbility.eMY_STATE_STAN:
			ret = IsCheckAbilityStan( terms );
			break;
		
		case ETermsAbility.eLESS_50PER_MY_HP:
			ret = IsCheckAbilityHp50Percent( terms );
			break;
			
		// 特定のキャラ
		case ETermsAbility.eTO_SPECIFIC_ENEMY:
		case ETermsAbility.eFROM_SPECIFIC_ENEMY:
			ret = IsCheckAbilitySpecificEnemy( info, enemy );
			break;
		// 対象スタイル
		case ETermsAbility.eTO_LONG_SHOOTING:
		case ETermsAbility.eTO_LONG_MAGIC:
		case ETermsAbility.eTO_LONG_ALL:
		case ETermsAbility.eTO_KNIGHT_SLASH:
		case ETermsAbility.eTO_KNIGHT_STRIKE:
		case ETermsAbility.eTO_KNIGHT_THRUST:
		case ETermsAbility.eTO_KNIGHT_ALL:
		case ETermsAbility.eTO_NEAR_SLASH:
		case ETermsAbility.eTO_NEAR_STRIKE:
		case ETermsAbility.eTO_NEAR_THRUST:
		case ETermsAbility.eTO_NEAR_ALL:
			ret = IsCheckAbilityEnemyStyle( terms, enemy );
			break;
		// 対象ゾーン
		case ETermsAbility.eFROM_LONG_SHOOTING:
		case ETermsAbility.eFROM_LONG_MAGIC:
		case ETermsAbility.eFROM_LONG_ALL:
		case ETermsAbility.eFROM_KNIGHT_SLASH:
		case ETermsAbility.eFROM_KNIGHT_STRIKE:
		case ETermsAbility.eFROM_KNIGHT_THRUST:
		case ETermsAbility.eFROM_KNIGHT_ALL:
		case ETermsAbility.eFROM_NEAR_SLASH:
		case ETermsAbility.eFROM_NEAR_STRIKE:
		case ETermsAbility.eFROM_NEAR_THRUST:
		case ETermsAbility.eFROM_NEAR_ALL:
			ret = IsCheckAbilityEnemyStyle( terms, enemy );
			break;
		///////////////// 盾　追加
		case ETermsAbility.eTO_SHIELD:
		case ETermsAbility.eFROM_SHIELD:
			ret = IsEnemyEquipShield( enemy );
			break;
		case ETermsAbility.eOWN_LONG_SHOOTING:
		case ETermsAbility.eOWN_LONG_MAGIC:
		case ETermsAbility.eOWN_LONG_ALL:
		case ETermsAbility.eOWN_KNIGHT_SLASH:
		case ETermsAbility.eOWN_KNIGHT_STRIKE:
		case ETermsAbility.eOWN_KNIGHT_THRUST:
		case ETermsAbility.eOWN_KNIGHT_ALL:
		case ETermsAbility.eOWN_NEAR_SLASH:
		case ETermsAbility.eOWN_NEAR_STRIKE:
		case ETermsAbility.eOWN_NEAR_THRUST:
		case ETermsAbility.eOWN_NEAR_ALL:
			ret = IsCheckAbilityBattleStyle( terms );
			break;
		case ETermsAbility.eOWN_SHIELD:
			ret = this.m_bEquipShield;	
			break;
		case ETermsAbility.eATK_SLASH:
			ret = IsAtkType( EAttackType.eSLASH );
			break;
		case ETermsAbility.eATK_STRIKE:
			ret = IsAtkType( EAttackType.eSTRIKE );
			break;
		case ETermsAbility.eATK_THRUST:
			ret = IsAtkType( EAttackType.eTHRUST );
			break;
		case ETermsAbility.eATK_SHOOTING:
			ret = IsAtkType( EAttackType.eSHOOTING );
			break;
		case ETermsAbility.eATK_MAGIC:
			ret = IsAtkType( EAttackType.eMAGIC );
			break;
		}
		return ret;
	}
	
	public int GetCheckAllyAbilityStatus( Master.BattleAbilityInfo info )
	{
		// Returns how many party members match the ally term's style and attack type, or 0 for any
		// other term.
		ETermsAbility terms = info.GetTerm();
		int ret = 0;
		
		switch ( terms ) {
		
		case ETermsAbility.eALLY_LONG_SHOOTING:
			ret = GetCheckAllyStyleType( EBattleStyle.eLONG,EAttackType.eSHOOTING );
			break;
		case ETermsAbility.eALLY_LONG_MAGIC:
			ret = GetCheckAllyStyleType( EBattleStyle.eLONG,EAttackType.eMAGIC );
			break;
		case ETermsAbility.eALLY_LONG_ALL:
			ret = GetCheckAllyStyleType( EBattleStyle.eLONG, EAttackType.eNONE );
			break;
		case ETermsAbility.eALLY_KNIGHT_SLASH:
			ret = GetCheckAllyStyleType( EBattleStyle.eKNIGHT, EAttackType.eSLASH );
			break;
		case ETermsAbility.eALLY_KNIGHT_STRIKE:
			ret = GetCheckAllyStyleType( EBattleStyle.eKNIGHT, EAttackType.eSTRIKE );
			break;
		case ETermsAbility.eALLY_KNIGHT_THRUST:
			ret = GetCheckAllyStyleType( EBattleStyle.eKNIGHT, EAttackType.eTHRUST );
			break;
		case ETermsAbility.eALLY_KNIGHT_ALL:
			ret = GetCheckAllyStyleType( EBattleStyle.eKNIGHT, EAttackType.eNONE );
			break; 
		case ETermsAbility.eALLY_NEAR_SLASH:
			ret = GetCheckAllyStyleType( EBattleStyle.eNEAR, EAttackType.eSLASH );
			break;
		case ETermsAbility.eALLY_NEAR_STRIKE:
			ret = GetCheckAllyStyleType( EBattleStyle.eNEAR, EAttackType.eSTRIKE );
			break;
		case ETermsAbility.eALLY_NEAR_THRUST:
			ret = GetCheckAllyStyleType( EBattleStyle.eNEAR, EAttackType.eTHRUST );
			break;
		case ETermsAbility.eALLY_NEAR_ALL:
			ret = GetCheckAllyStyleType( EBattleStyle.eNEAR, EAttackType.eNONE );
			break;
		}
		
		return ret;
	}

	private int GetCheckAllyStyleType( EBattleStyle style,EAttackType type )
	{
		// Counts every player in the battle, this one included, with no check for death.
		int result = 0;
		
		foreach(BattlePlayer player in m_battleMain.m_playerArray) 
		{
			if( player.IsBattleStyle ( style ) && player.IsAtkType( type ) ){
				result++;
			}
		}
		
		return result;
	}
	
	// 発動：自分もしくは味方の特定のキャラかどうか
	public bool IsCheckAbilitySpecificEnemy ( Master.BattleAbilityInfo info, BattleCharacter enemy )
	{
		// True when the enemy's chara id equals the cn of any listed target; a null target list
		// gives false.
		bool ret = false;
		
		if ( enemy == null ) { Debug.LogWarning( "Enemy is Null" ); return false; }	
		if ( info.m_target != null ) {
			foreach ( Master.AbilityTargetEnemyInfo t in info.m_target ) {
				BattleEnemy tmpEnemy = enemy.GetComponent<BattleEnemy>();
				if ( tmpEnemy.m_param.m_charaId == t.cn ) {
					ret = true;
					break;
				}
			}
		}
		
		return ret;
	}
	
	// 効果：クリティカル率
	public float GetAbilityEffectCritical( Master.BattleAbilityInfo info, BattleCharacter enemy, SDamageInfo damageInfo )
	{
		// Converts power to percentage points; 500 adds 5 to the critical rate.
		float ret = 0f;
		
		if ( info.GetEffect() == EEffectAbility.eUP_PROBABILITY_CRITICAL && IsCheckAtkAbilityStatus( info, enemy, damageInfo ) ) {
			ret += ( (float)info.GetPower() / 10000.0f ) * 100.0f;
		}
		
		return ret;
	}	
	
	// 効果：ダメージ増加
	public float GetAbilityEffectDamageUp( Master.BattleAbilityInfo info, BattleCharacter enemy, SDamageInfo damageInfo )
	{
		// Power 500 gives 0.05, which SetBaseDamageInfo multiplies by base attack.
		float ret = 0f;
		
		if (( info.GetEffect() == EEffectAbility.eATK_UP || info.GetEffect() == EEffectAbility.eDAMAGE_UP)){
			if( IsCheckAtkAbilityStatus( info, enemy, damageInfo ) ) {
				ret = ( (float)info.GetPower() / 10000.0f );
			}
		}
		
		return ret;
	}
	
	public float GetAbilityEffectDamageUpAllyStyle( Master.BattleAbilityInfo info, SDamageInfo damageInfo )
	{
		// Scales with the number of matching party members; power 300 with three matches gives
		// 0.09.
		float ret = 0f;
		
		if(info.GetEffect() == EEffectAbility.eATK_UP_ALLY_STYLE){
			
			int num = GetCheckAllyAbilityStatus( info );
			if(num > 0){
				ret = ((float)info.GetPower() / 10000.0f) * num;
			}
		}
		
		return ret;
	}
	
	public float GetAbilityEffectDamageUpLeaderCondition( Master.BattleAbilityInfo info, BattleCharacter enemy, SDamageInfo damageInfo )
	{
		float ret = 0f;
		
		if(info.GetEffect() == EEffectAbility.eATK_UP_LEADER_CONDITION && IsCheckAtkAbilityStatus(info, enemy, damageInfo)){
				ret = ((float)info.GetPower() / 10000.0f);
		}		
		
		return ret;
	}
	
	// 効果：ダメージ低下
	public float GetAbilityEffectDamageDown( Master.BattleAbilityInfo info, BattleCharacter enemy, SDamageInfo damageInfo )
	{
		// Returns the fraction of base defence added by a matching defence-up ability; power 1000
		// gives 0.1.
		float ret = 0f;
		
		if(info.GetEffect() == EEffectAbility.eDEF_UP){
			if( IsCheckAtkAbilityStatus( info, enemy, damageInfo ) ) {
				ret = ( (float)info.GetPower() / 10000.0f );
			}
		}
		
		return ret;
	}

	// 効果：スタイル味方ダメージ減少
	public float GetAbilityEffectDamageDownAllyStyle( Master.BattleAbilityInfo info, SDamageInfo damageInfo )
	{
		// Like the attack version, power times matching party members; 200 with two matches adds
		// 0.04.
		float ret = 0f;
		
		if(info.GetEffect() == EEffectAbility.eDEF_UP_ALLY_STYLE){
			
			int num = GetCheckAllyAbilityStatus( info );
			if(num > 0){
				ret = ((float)info.GetPower() / 10000.0f) * num;
			}
		}
		
		return ret;
	}

	// 効果：パーティリーダーダメージ減少
	public float GetAbilityEffectDamageDownLeaderCondition( Master.BattleAbilityInfo info, BattleCharacter enemy, SDamageInfo damageInfo )
	{
		float ret = 0f;
		
		if(info.GetEffect() == EEffectAbility.eDEF_UP_LEADER_CONDITION && IsCheckAtkAbilityStatus( info, enemy, damageInfo )){
			ret = ((float)info.GetPower() / 10000.0f);
		}
		
		return ret;
	}
	
	// 効果：一定確率で攻撃回避
	public bool AbilityEffectAvoid( BattleCharacter enemy )
	{
		// Avoid rates are added as fractions, turned into whole percent, and compared with a
		// percent roll from 0 to 99.
		bool result = false;
		float rate = 0f;
		
		foreach(Master.BattleAbilityInfo i in m_param.m_equipAbility){
			if ( i.GetEffect() == EEffectAbility.eAVOID_CERTAIN_PROBABILITY && IsCheckAtkAbilityStatus( i, enemy, null ) ) {
				rate += (float)i.GetPower() / 10000.0f;
			}
		}
		
		// For example a combined power of 1500 makes the threshold 15, so rolls 0 to 14 avoid the
		// attack.
		int random = Random.Range(0, 100);
		if(random < (int)(rate * 100.0f)){
			result = true;	
		}
		
		return result;
	}

	// 効果：死亡復活 回復最大
	public bool AbilityEffectRevivalMax()
	{
		bool ret = false;
		
		foreach(Master.BattleAbilityInfo i in m_param.m_equipAbility){
			// Any one matching ability is enough; the loop does not stop early.
			if ( i.GetEffect() == EEffectAbility.eMAX_RECOVERY_MY_HP && IsCheckAtkAbilityStatus( i, null, null ) ) {
				ret = true;
			}
		}
		
		return ret;
	}
	
	// 効果：死亡復活 スキル最大
	public bool AbilityEffectRevivalSkillGaugeMax()
	{
		bool ret = false;
		
		foreach(Master.BattleAbilityInfo i in m_param.m_equipAbility){
			if ( i.GetEffect() == EEffectAbility.eMAX_SKILL_GUAGE && IsCheckAtkAbilityStatus( i, null, null ) ) {
				ret = true;
			}
		}
		
		return ret;
	}
	
	// 効果：体力回復増加
	public float AbilityEffectHealUp()
	{
		// Starts at 1, so no matching ability leaves heals unchanged and several add together.
		float ret = 1f;
		
		foreach(Master.BattleAbilityInfo i in m_param.m_equipAbility){
			if ( i.GetEffect() == EEffectAbility.eHEAL_UP && IsCheckAtkAbilityStatus( i, null, null ) ) {
				// This adds the power as a fraction to a base of 1, so a power of 500 gives 1.05.
				ret += ( (float)i.GetPower() / 10000.0f );
			}
		}
		
		return ret;
	}
	
	// 効果：自動で体力が回復
	public void AbilityEffectAutoHeal()
	{
		// Each matching ability heals its own share of max HP, truncated, with the heal effect;
		// 1000 max HP at power 200 heals 20. UpdateMain calls this about every 5 seconds.
		foreach(Master.BattleAbilityInfo i in m_param.m_equipAbility){
			if ( i.GetEffect() == EEffectAbility.eRECOVERY_MY_HP && IsCheckAtkAbilityStatus( i, null, null ) ) {
				int hpHeal = (int)( (float) m_param.m_maxHp * (float)i.GetPower() / 10000.0f );
				SetHealHp(hpHeal, true);
			}
		}
	}

	// 効果：ドロップ率増加
	public int AbilityEffectDropProbUp( BattleCharacter enemy )
	{
		// Each power is divided by 10000 and truncated before being added; 20000 adds 2.
		int ret = 0;
		
		foreach(Master.BattleAbilityInfo i in m_param.m_equipAbility){
			if ( i.GetEffect() == EEffectAbility.eDROP_BOX_UP && IsCheckAtkAbilityStatus( i, enemy, null ) ) {
				ret = ret + (int)( (float)i.GetPower() / 10000.0f );
			}
		}
		
		return ret;
	}
	
	// 効果：フリックゲージ消化量
	public float AbilityEffectDisFlickGauge(Master.BattleAbilityInfo info)
	{
		// Returns 1 for non-matching abilities so the product in GetAbilityDisFlickGaugeRate is
		// unaffected.
		float ret = 1f;
		if ( info.GetEffect() == EEffectAbility.eDIS_FLICK_GAUGE && IsCheckAtkAbilityStatus( info, null, null ) ) {
			ret = (float)info.GetPower() / 10000.0f;
		}
		return ret;
	}

	// 効果：スキルゲージ増加率
	public float AbilityEffectUpSkillGaugeRate(Master.BattleAbilityInfo info)
	{
		// Returns 1 for non-matching abilities so GetAbilityFlickGaugeUpRate can multiply them
		// together.
		float ret = 1f;
		if ( info.GetEffect() == EEffectAbility.eUP_SKILL_GAUGE_RATE && IsCheckAtkAbilityStatus( info, null, null ) ) {
			ret = (float)info.GetPower() / 10000.0f;
		}
		return ret;
	}

	// 地形効果を受けない
	public bool AbilityEffectTerrain()
	{
		// True if any equipped ability grants terrain immunity; SetTerrainEffect then leaves
		// m_terrainEffect unchanged.
		bool ret = false;
		
		foreach(Master.BattleAbilityInfo i in m_param.m_equipAbility){
			if ( i.GetEffect() == EEffectAbility.eNOT_AFFECTED_BY_TERRAIN && IsCheckAtkAbilityStatus( i, null, null ) ) {
				ret = true;
			}
		}
		
		return ret;
	}
	
	// 効果：エクイプの良し悪し導出
	public float GetGoodEquipRate()
	{
		float ret = ( m_param.m_bGoodEquip ? 1.2f : 1f );
		
		return ret;
	}

	// 効果：別レーン移動
	public void SetMoveToOtherLine(int id) {
		// Grounds are laid out in rows of 8, and id is the target row. From ground 19 (row 2), id
		// 0 gives 19 + (0 - 2) × 8 = 3, the same column in row 0. The move happens only for a
		// non-negative index whose ground is empty; SetMoveToGround already frees the current
		// ground.
		int depriveValue = id - (m_onGroundId / 8);
		int column = m_onGroundId % 8;
		int amariValue = (m_onGroundId + ( depriveValue * 8));
		
		if ( amariValue >= 0 ) {
			if(m_battleMain.m_ground[ amariValue ].m_onChara == null){
				SetMoveToGround( m_battleMain.m_ground[ amariValue ] );
				
				if(m_onGround){
					m_onGround.SetOnChara(null);
					m_onGround = null;
				}
			}
		}
	}
	
	// 効果：フリックゲージ消化
	public float GetAbilityDisFlickGaugeRate()
	{
		// Product of every ability's factor; 0.8 and 0.9 give 0.72.
		float ret = 1f;
		
		foreach(Master.BattleAbilityInfo i in m_param.m_equipAbility){
			ret *= AbilityEffectDisFlickGauge( i );
		}
		return ret;
	}
	
	// 効果：フリックスキルゲージ増加
	public float GetAbilityFlickGaugeUpRate()
	{
		// Product of every ability's factor, used by SendDamage to scale gauge gain; 1.2 and 1.25
		// give 1.5.
		float ret = 1f;
		
		foreach(Master.BattleAbilityInfo i in m_param.m_equipAbility){
			ret *= AbilityEffectUpSkillGaugeRate( i );
		}
		
		return ret;
	}
	
	protected override float CalcElementCompatible(EElementCompatible comp, SDamageInfo info)
	{
		// Element power at or below the master threshold uses the base class formula; anything
		// above it uses the over formula.
		float ret = 1f;
		int power = info.element[0].m_power;
		
		//属性倍率100までの処理
		if(power <= MasterBattleData.BattleDataInfo.m_eleOverThreshold) {
			ret = base.CalcElementCompatible (comp, info);
		} else {
			ret = CalcElementCompatibleOver(comp, info);
		}
		
		return ret;
	}
	
	//100以上の属性
	private float CalcElementCompatibleOver(EElementCompatible comp, SDamageInfo info)
	{
		// GetCharaParam returns this player's own param, so defPower is the defender's main
		// defence element. Strong adds weighted attack and defence power to its base rate, normal
		// and weak add weighted attack power, and weakest subtracts the gap between weighted
		// defence and attack; any other affinity keeps 1.
		float ret = 1f;
		int power = info.element[0].m_power;
		CharaParamBase enemy = GetCharaParam();
		
		if(enemy != null) {
			int defPower = enemy.m_defElement[0].m_power;
			int tempA = 0;
			switch(comp) {
			case EElementCompatible.eSTRONG:
				tempA = (int)(power * MasterBattleData.BattleDataInfo.m_eleOverAddStrongAtk + defPower * MasterBattleData.BattleDataInfo.m_eleOverAddStrongDef);
				ret = MasterBattleData.BattleDataInfo.m_eleRateOverStrong + tempA / BattleDefine.scElementCompDivideRate;
				break;
			case EElementCompatible.eNORMAL:
				tempA = (int)(power * MasterBattleData.BattleDataInfo.m_eleOverAddNormalAtk);
				ret = MasterBattleData.BattleDataInfo.m_eleRateOverNormal + tempA / BattleDefine.scElementCompDivideRate;
				break;
			case EElementCompatible.eWEAK:
				tempA = (int)(power * MasterBattleData.BattleDataInfo.m_eleOverAddWeakAtk);
				ret = MasterBattleData.BattleDataInfo.m_eleRateOverWeak + tempA / BattleDefine.scElementCompDivideRate;
				break;
			case EElementCompatible.eWEAKEST:
				tempA = (int)(defPower * MasterBattleData.BattleDataInfo.m_eleOverAddStrongDef - power * MasterBattleData.BattleDataInfo.m_eleOverAddStrongAtk);
				ret = MasterBattleData.BattleDataInfo.m_eleRateOverWeakest - tempA / BattleDefine.scElementCompDivideRate;
				break;
			}
		}
		
		return ret;
	}
	
}
