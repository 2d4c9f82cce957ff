/*
 * Flies a magic shot in a straight line at the target and deals damage when it hits. Init stores
 * the shooting player, sets a unit direction toward the target, attaches an element effect and
 * rolls hit or miss once. Update moves the bullet each frame and removes it after 5 seconds. The
 * first trigger with a "BattleEnemy" collider either shows a miss or sends damage, destroys the
 * bullet and plays a sound. m_bHit stops any later trigger from acting again.
 */
using UnityEngine;

public class BattleMagicBullet : MonoBehaviour {
	
	//==============================================================================
	//変数
	//==============================================================================
	protected Vector3				m_target;					// 移動クラスが自身で保持している目標座標
	public float					m_moveSpeed;				// 移動量
	private BattleMain				m_battleMain;				// battleMainクラス
	/// <summary>
	/// Looked up by EElement's integer value in Init, so the order of this table has to match the
	/// order of that enum.
	/// </summary>
	private static readonly EBattleEffect[]	scBulletEffect =	// 属性ごとの弾エフェクト
	{
		EBattleEffect.eMAGIC_BULLET_NONE,
		EBattleEffect.eMAGIC_BULLET_FIRE,
		EBattleEffect.eMAGIC_BULLET_WATER,
		EBattleEffect.eMAGIC_BULLET_EARTH,
		EBattleEffect.eMAGIC_BULLET_LIGHT,
		EBattleEffect.eMAGIC_BULLET_DARK,
	};
	
	private bool		m_bHit;				//ヒットしたか
	private float		m_time;				//経過時間＠仮実装
	private bool		m_bMiss = false;	//ミスしているか？
	private BattlePlayer	m_chara;	//キャラクター
	private EElement	m_element;	//出すべきエフェクトのタイプ

	//==============================================================================
	// Monobehaviour
	//==============================================================================
	//==============================================================================
	void Start ()
	{
		m_battleMain	= GameObject.FindObjectOfType<BattleMain>();

	}
	//==============================================================================
	void Update () {
		ExecMove();
	}
	//==============================================================================
	//初期化
	public void Init(BattlePlayer chara , BattleCharacter target)
	{
		m_chara = chara;

		SetMove( target );
		
		m_element = chara.GetAtkElement( EElementPriority.eMAIN );
		
		EffectObject effObj = GameEffectManager.Instance.CreateEffect( scBulletEffect[(int)m_element] , gameObject );
		effObj.transform.position = new Vector3( transform.position.x , transform.position.y , transform.position.z );
		// Setting localPosition to zero here replaces the world position set on the line above.
		effObj.transform.localPosition = Vector3.zero;
		
		// Hit or miss is decided once at launch, not when the bullet touches the enemy.
		m_bMiss = !m_chara.AttackHitCheck();
	}
	
	//==============================================================================
	/**
	 * 目標に向かう移動方向を設定する
	 */
	private void SetMove( BattleCharacter target )
	{
		//飛んで行く方向の目標座標を作る
		m_target = new Vector3( target.transform.position.x , target.transform.position.y + 0.25f , target.transform.position.z );
		// For example, a bullet at the origin aimed at a target whose pivot is at (0, -0.25, 5)
		// gets the aim point (0, 0, 5), which normalises to (0, 0, 1).
		m_target = m_target - transform.position;
		m_target.Normalize();
	}
	//==============================================================================
	private void ExecMove()
	{
		//自身の座標を移動させて、目標座標にまで移動させる
		transform.position += m_target * m_moveSpeed * Time.deltaTime;
		
		m_time += Time.deltaTime;
		
		//一定時間が経過すると自身を削除
		if( m_time >= 5.0f )
		{
			Destroy( gameObject );
		}
	}
	//==============================================================================
	/**
	 * 当たり判定用プロセス
	 * @param other 相手のコライダー
	 */
	public void OnTriggerEnter(Collider other)
	{
		if( true == m_bHit )
		{
			return;
		}
		if( true == other.CompareTag( "BattleEnemy" ) )
		{
			// A miss shows the miss text and marks the bullet as used, but the bullet is not
			// destroyed, so it keeps flying until its 5-second limit.
			if( true == m_bMiss )
			{
				BattleAttackMissUI.Spawn( other.gameObject );
				m_bHit = true;
			}
			else
			{
				BattleCharacter.SDamageInfo info = new BattleCharacter.SDamageInfo();
				BattleCharacter chara = other.gameObject.GetComponent<BattleCharacter>();
				m_chara.SetBaseDamageInfo( info , chara , false , true , false );
				info.type	= BattleCharacter.EDamageType.ePLAYER_BULLET;
				info.effectType = EHitEffectType.eMAGIC;
				if( null != chara )
				{
					// If the enemy has no BattleCharacter, no damage is sent, yet the bullet is
					// still destroyed and the sound still plays.
					m_chara.SendDamage( chara , info , true );
				}
				
				Destroy( gameObject );
				// Destroy takes effect at the end of the frame, so this flag is what blocks a
				// second enemy trigger in the same frame.
				m_bHit = true;

				Sound_Manager.SE.PlaySE( ESEWpnKind.eMAGIC_FIRE_N , false );
			}
		}
	}
}
