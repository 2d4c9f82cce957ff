/*
 * A short-lived hit box for a boss attack. It stays harmless until m_hitTime seconds have passed,
 * then damages each overlapped player once, and it destroys itself on the next physics step.
 * BattleBoss.SetAttack fills its damage, part, element, ailment, stun and knock-back right after
 * spawning it.
 */
using System.Collections.Generic;
using UnityEngine;

using Master;

// ボスの攻撃用の当たり判定
public class BossAttackCollision1 : MonoBehaviour {

	private bool m_bHit;

	private float m_attackFrame;		// 攻撃カウンタ

	private bool m_hitEnable;		// ヒットしているか true:ダメージあるよ

	public int m_damage;	// ダメージ
	private BattleBossParts m_parts;
	public float m_hitCurrentTime;
	public float m_hitTime;

	// 属性情報
	private EElement m_element;
	private int m_elementPow;
	// 状態異常情報
	private EStatusAilment m_ailment;
	private int m_ailmentPow;
	// 硬直
	private int m_stan;
	// ノックバック
	private bool m_knockBack;

	List<BattlePlayer> m_targetList = new List<BattlePlayer>();


	// FixedUpdate is called once per frame
	void FixedUpdate ()
	{
		// A sleeping rigidbody stops reporting trigger stays, so waking it each step keeps
		// OnTriggerStay firing while the hit box is still.
		rigidbody.WakeUp();           // 眠り状態Rigidbodyを起こす

		m_attackFrame += Time.deltaTime;
		// Hits were enabled on an earlier step, so this leaves roughly one physics step in which
		// OnTriggerStay can deal damage.
		if( m_hitEnable )	
		{
			GameObject.Destroy( gameObject );
		}
		else
		{
			if( m_attackFrame >= m_hitTime )
			{
				m_hitEnable = true;
			}
		}
	}

	public void OnTriggerStay(Collider other)
	{
		if( !m_hitEnable )
		{
			return;
		}

		// プレイヤーとヒットしたら
		if( other.CompareTag("BattleChara") )
		{
			BattlePlayer player = other.GetComponent<BattlePlayer>();
			// Keeps the same player from being hit more than once by this hit box.
			if( !m_targetList.Contains(player) )
			{
				BattleCharacter.SDamageInfo damage = new BattleCharacter.SDamageInfo();
				if( m_parts )
				{
					// Starts from the linked part's base info when one is set; the fields below
					// then override it.
					m_parts.SetBaseDamageInfo( damage );
				}
				damage.knockBack = true;
				damage.damage = m_damage;

				// Element and ailment are written only when set, so eNONE keeps whatever the base
				// info holds.
				if( m_element != EElement.eNONE )
				{
					damage.element[0].m_element = m_element;
					damage.element[0].m_power = m_elementPow;
				}
				damage.effectType = EHitEffectType.eNONE;
				if( m_ailment != EStatusAilment.eNONE )
				{
					BattleAilmentInfo ailment = new BattleAilmentInfo();
					ailment.m_ailment = m_ailment;
					ailment.m_power = m_ailmentPow;

					List<BattleAilmentInfo> list = new List<BattleAilmentInfo>();
					list.Add( ailment );
					damage.ailment = list;
				}
				damage.stan = m_stan;
				damage.knockBack = m_knockBack;
				damage.critical = false;

				Debug.Log("other : " + other + m_hitCurrentTime);

				// SendMessage reaches any OnDamage method on the player's object, and a missing
				// receiver is not an error.
				other.gameObject.SendMessage("OnDamage", damage, SendMessageOptions.DontRequireReceiver);
				m_targetList.Add( player );
				Sound_Manager.SE.PlaySE( ESEWpnKind.eSWORD_N );
			}
		}
	}

	public void SetParts( BattleBossParts part )
	{
		m_parts = part;
	}

	// 属性情報設定
	public void SetElementInfo( EElement element, int pow )
	{
		m_element = element;
		m_elementPow = pow;
	}

	// 状態異常情報設定
	public void SetAilmentInfo( EStatusAilment ailment, int pow )
	{
		m_ailment = ailment;
		m_ailmentPow = pow;
	}

	// 硬直設定
	public void SetStan( int stan )
	{
		m_stan = stan;
	}

	// ノックバック設定
	public void SetKnockBack( bool knockBack )
	{
		m_knockBack = knockBack;
	}

}
