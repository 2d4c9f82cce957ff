/*
 * Moves a bullet along a fixed direction every frame and, on its first contact with a collider
 * tagged BattleEnemy, has the shooting BattlePlayer fill in damage and send it to that enemy,
 * plays a hit sound and destroys itself. SetCharaInfo must run before any hit, because both
 * trigger handlers call methods on m_chara. m_bHitted stops trigger callbacks that arrive before
 * Unity's end-of-frame Destroy takes effect from dealing damage twice.
 */
using UnityEngine;

public class BattleGunBullet : MonoBehaviour {
	//進む方向
	private Vector3 m_dir;
	//実際に進む速さ
	public float m_moveSpeed = 450f;
	//ダメージ情報
	public BattleCharacter.SDamageInfo		m_damageInfo = null;
	//ヒットしたかのフラグ
	private bool							m_bHitted = false;
	//不要にならないための時間
	private float							m_time = 0f;

	//ヒットポップの元になるキャラクタ
	private BattlePlayer                    m_chara;

	// Update is called once per frame
	void Update () {
		// ExecMove advances the bullet by m_dir * m_moveSpeed * deltaTime. With the default speed
		// of 450, a unit direction and 60 fps, that is 7.5 units per frame.
		ExecMove();
	}

	//移動開始
	public void SetMove( Vector3 dir , float angle )
	{
		m_dir = dir;
	}

	//移動処理
	private void ExecMove()
	{
		//弾の座標を軸と速さから計算して動かす
		transform.position += m_dir * m_moveSpeed * Time.deltaTime;
		transform.localRotation = Quaternion.Euler( m_dir );

		// A bullet that hits nothing is removed once 5 seconds of accumulated frame time pass, for
		// example after about 300 frames at 60 fps.
		m_time += Time.deltaTime;
		if ( m_time >= 5f )
		{
			Destroy( this.gameObject );
		}
	}

	//ダメージ情報をセットする
	public void SetInfo( BattleCharacter.SDamageInfo damageInfo )
	{
		m_damageInfo = damageInfo;
	}

	//弾が何かに衝突した際に呼ばれる処理
	public void OnTriggerEnter( Collider other )
	{
		if ( m_bHitted )
			return;

		//衝突したものがエネミーだった場合
		if ( other.CompareTag( "BattleEnemy" ) )
		{
			//攻撃したキャラにヒットポップを起こさせる
			var info = new BattleCharacter.SDamageInfo();
			BattleCharacter chara = other.gameObject.GetComponent<BattleCharacter>();
			m_chara.SetBaseDamageInfo( info , chara , false ,true );
			info.type = BattleCharacter.EDamageType.ePLAYER_BULLET;
			info.effectType = EHitEffectType.eSHOOTING;
			if ( chara )
			{
				m_chara.SendDamage( chara , info , true );
			}

			//攻撃が当たった時点で弾は不要なので削除
			Destroy( this.gameObject );

			Sound_Manager.SE.PlaySE(ESEWpnKind.eGUN_N);
			m_bHitted = true;
		}
	}

	//当たった時用の関数
	public void OnTriggerStay ( Collider other ) {
		if ( m_bHitted )
			return;

		//衝突したものがエネミーだった場合
		if ( other.CompareTag( "BattleEnemy" ) )
		{
			//攻撃したキャラにヒットポップを起こさせる
			var info = new BattleCharacter.SDamageInfo();
			BattleCharacter chara = other.gameObject.GetComponent<BattleCharacter>();
			m_chara.SetBaseDamageInfo( info , chara , false ,true );
			info.type = BattleCharacter.EDamageType.ePLAYER_BULLET;
			info.effectType = EHitEffectType.eSHOOTING;
			if ( chara )
			{
				m_chara.SendDamage( chara , m_damageInfo , true );
			}

			//攻撃が当たった時点で弾は不要なので削除
			Destroy( this.gameObject );

			Sound_Manager.SE.PlaySE(ESEWpnKind.eARROW_N);
			m_bHitted = true;
		}
	}

	public void SetCharaInfo( BattlePlayer chara )
	{
		m_chara = chara;
	}
}
