/// <summary>
/// Moves a bullet fired by an enemy in a straight line. Init records the shooter, fixes a
/// normalized direction toward the target aimed 0.25 units up, attaches an effect chosen by the
/// shooter's main attack element, and decides hit or miss at launch. Update moves it each frame and
/// destroys it after 5 seconds. On its first trigger contact with a living BattlePlayer tagged
/// "BattleChara", a miss shows a miss marker and the bullet keeps flying. A hit sends damage built
/// from the shooter, plays a sound and destroys the bullet.
/// </summary>
public class EnemyMagicBullet : UnityEngine.MonoBehaviour
{
	/// <summary>
	/// Indexed by the element's integer value, so an element outside 0–5 would fall off the end of
	/// this table.
	/// </summary>
	private static readonly EBattleEffect[] scBulletEffect = new EBattleEffect[6]
	{
		EBattleEffect.eMAGIC_BULLET_NONE,
		EBattleEffect.eMAGIC_BULLET_FIRE,
		EBattleEffect.eMAGIC_BULLET_WATER,
		EBattleEffect.eMAGIC_BULLET_EARTH,
		EBattleEffect.eMAGIC_BULLET_LIGHT,
		EBattleEffect.eMAGIC_BULLET_DARK
	};

	/// <summary>
	/// Holds a unit direction, not a point; SetMove subtracts the bullet's own position and then
	/// normalizes.
	/// </summary>
	protected UnityEngine.Vector3 m_target;

	public float m_moveSpeed;

	/// <summary>
	/// Set on the first contact with a living player, so every later trigger is ignored, including
	/// after a miss.
	/// </summary>
	private bool m_bHit;

	private float m_time;

	private BattleMain m_battleMain;

	private BattleEnemy m_chara;

	private EElement m_element;

	private bool m_bMiss;

	private void Start()
	{
		m_battleMain = UnityEngine.Object.FindObjectOfType<BattleMain>();
	}

	private void Update()
	{
		ExecMove();
	}

	public void Init(BattleEnemy chara, BattleCharacter target)
	{
		m_chara = chara;
		SetMove(target);
		m_element = chara.GetAtkElement(EElementPriority.eMAIN);
		EffectObject effectObject = GameEffectManager.Instance.CreateEffect(scBulletEffect[(int)m_element], base.gameObject);
		effectObject.transform.position = new UnityEngine.Vector3(base.transform.position.x, base.transform.position.y, base.transform.position.z);
		effectObject.transform.localPosition = UnityEngine.Vector3.zero;
		// Hit or miss is fixed at launch, before the bullet reaches anyone.
		m_bMiss = !m_chara.AttackHitCheck();
	}

	private void SetMove(BattleCharacter target)
	{
		// The direction is computed once from the target's position at launch, so the bullet does
		// not follow a target that moves.
		m_target = new UnityEngine.Vector3(target.transform.position.x, target.transform.position.y + 0.25f, target.transform.position.z);
		m_target -= base.transform.position;
		m_target.Normalize();
	}

	private void ExecMove()
	{
		// Movement is per second. Example: speed 4 with a 0.02 s frame moves 0.08 units along the
		// direction.
		base.transform.position += m_target * m_moveSpeed * UnityEngine.Time.deltaTime;
		m_time += UnityEngine.Time.deltaTime;
		if (m_time >= 5f)
		{
			UnityEngine.Object.Destroy(base.gameObject);
		}
	}

	public void OnTriggerEnter(UnityEngine.Collider other)
	{
		if (!m_bHit && other.CompareTag("BattleChara"))
		{
			BattlePlayer player = other.gameObject.GetComponent<BattlePlayer>();
			if (player != null && !player.IsDead())
			{
				if (m_bMiss)
				{
					BattleAttackMissUI.Spawn(other.gameObject);
					m_bHit = true;
				}
				else
				{
					BattleCharacter.SDamageInfo sDamageInfo = new BattleCharacter.SDamageInfo();
					m_chara.SetBaseDamageInfo(sDamageInfo);
					sDamageInfo.type = BattleCharacter.EDamageType.ePLAYER_BULLET;
					sDamageInfo.stan = 10;
					sDamageInfo.knockBack = false;
					sDamageInfo.effectType = EHitEffectType.eMAGIC;
					if (player != null)
					{
						m_chara.SendDamage(player, sDamageInfo);
					}
					UnityEngine.Object.Destroy(base.gameObject);
					m_bHit = true;
					Sound_Manager.SE.PlaySE(ESEWpnKind.eMAGIC_FIRE_N);
				}
			}
		}
	}
}
