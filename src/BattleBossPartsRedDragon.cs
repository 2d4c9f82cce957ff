/*
 * Handles hits on one part of the red dragon boss: damage lowers hp and the gauge. At zero hp,
 * part 0 kills the boss while other parts only play a break effect. Setup, Update and SetWaveParam
 * are empty, so this class never assigns m_param, m_lifeGauge or m_battleMain itself.
 */
using UnityEngine;
using Master;

// パーツそのものの動作を制御してる
public class BattleBossPartsRedDragon : BattleEnemy
{
	public Transform m_parent;
	public float m_fixOffsetZ;
	public float m_offsetY;
	public BattleBoss m_boss;
	public int m_partId;
	bool m_bInited;
	GameObject m_targetObj;
	public SphereCollider m_collider;
	
	public void Setup()
	{
	}	

	void Update()
	{
	}

	public override int OnDamage(object value)
	{
		if( m_battleMain.IsNoDamageState() ) { return 0; }

		SDamageInfo info = (SDamageInfo)value;

		// ダメージ表示
		bool critical = false;
		int damage = CalcDamage( info, out critical );
		BattleEleDamageNumber.Spawn( this.gameObject, -damage, critical );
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
			}
			else
			{
				GameEffectManager.Instance.CreateEffect(EBattleEffect.eBOSS_PART_DESTROY, new Vector3( transform.position.x, transform.position.y + 0.25f, transform.position.z - 0.75f ) );
			}
			GameObject.Destroy( gameObject );
			// Every part destroyed here drops one gold item, recorded as wave 1 with forward
			// number m_partId + 1; for example, part 2 is recorded as 3.
			m_battleMain.DropItemNum++;
			BattleDropItem.DropItem( transform.position, Camera.main, m_uiCamera, EDropGrade.eGOLD, 0, 0, m_battleMain.DropItemNum - 1 );
			m_battleMain.m_resultParam.DropItem[m_battleMain.DropItemNum - 1] = EDropGrade.eGOLD;
			DropTreasureInfo info2 = new DropTreasureInfo();
			info2.wave_no = 1;
			info2.forward_no = m_partId + 1;
			m_battleMain.m_drop.Add( info2 );

			if( m_targetObj != null )
			{
				m_targetObj.SetActive( false );
			}
			m_collider.enabled = false;
			SetSearchEnable(false);
			m_lifeGauge.gameObject.SetActive( false );
		}

		return info.damage;
	}

	public void SetWaveParam()
	{
	}

}
