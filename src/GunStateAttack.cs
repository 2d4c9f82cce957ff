/*
 * Runs a gun character's attack loop each frame, driven by its attack state. In eNONE, once
 * m_bAttackWait is false, it starts an attack when SearchLineEnemy reports a target or a trigger
 * contact with a BattleEnemy has set m_bforce; otherwise it moves back to the last ground or goes
 * idle. In eATTACKING it counts 0.4 seconds, then spawns a GunBullet prefab 0.25 above the
 * character moving left, hands it the character and returns to eNONE.
 */
using UnityEngine;

public class GunStateAttack : BattleStateBase {
	private bool m_bforce = false;

	void OnTriggerEnter ( Collider other ) {
		if ( other.gameObject.CompareTag( "BattleEnemy" ) )
		{
			m_chara.m_targetEnemy = other.GetComponent<BattleCharacter>();
			m_bforce = true;
		}
	}
	//当たった時用の関数
	void OnTriggerStay ( Collider other ) {
		if ( other.gameObject.CompareTag( "BattleEnemy" ) )
		{
			m_chara.m_targetEnemy = other.GetComponent<BattleCharacter>();
			m_bforce = true;
		}
	}

	public override void Execute()
	{
		//攻撃カウント
		switch ( m_chara.m_attackState )
		{
		case BattleCharacter.EAttackState.eNONE:
			if ( !m_chara.m_bAttackWait )
			{
				if ( SearchLineEnemy() || m_bforce )
				{
					//攻撃モーションをとる
					m_chara.SetMotion( CharaModel.ECharaMotion.eATTACK_0 , true , 0f );
					m_chara.m_attackDamageSpan = 0.4f;
					m_chara.m_attackDamageFrame = 0f;
					m_chara.m_attackFrame = 0f;
					// m_bAttackWait is set here and never cleared in this class, so the next shot
					// waits until other code lowers it.
					m_chara.m_bAttackWait = true;
					m_chara.m_attackState = BattleCharacter.EAttackState.eATTACKING;
					m_chara.SetDirection( BattleCharacter.EDir.eLEFT );
					m_bforce = false;
				}
				else
				{
					//移動唯一地点が移動地点に無かったら戻る
					if ( m_chara.m_onGroundId != m_chara.m_lastGroundId )
					{
						m_chara.SetMoveToGround( m_battleMain.m_ground[m_chara.m_lastGroundId] );
					}
					else
					{
						//待機モードにする
						m_chara.SetState( BattleCharacter.EState.eIDLE );
					}
				}
			}
			break;
		case BattleCharacter.EAttackState.eWAIT:
			break;
		case BattleCharacter.EAttackState.eATTACKING:
			if ( m_chara.m_attackDamageFrame < m_chara.m_attackDamageSpan )
			{
				m_chara.m_attackDamageFrame += Time.deltaTime;
			}
			else
			{
				//弾を生み出す
				GameObject bObj = ( GameObject )Instantiate( Resources.Load( "Battle/GunBullet" ) );
				var bullet = bObj.GetComponent<BattleGunBullet>();
				bullet.transform.position = new Vector3( transform.position.x , transform.position.y + 0.25f , transform.position.z );
				bullet.SetMove( Vector3.left , 0f);
				//ダメージ情報をセットして取得させる
				bullet.SetCharaInfo( m_chara );

				m_chara.m_attackDamageFrame = 0f;
				m_chara.m_attackState = BattleCharacter.EAttackState.eNONE;
				m_bforce = false;
			}
			break;
		}
		return;
	}
}
