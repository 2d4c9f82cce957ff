using UnityEngine;

/// <summary>
/// ボスの攻撃の設定 (the boss controller prefab, "battle/boss/" + the boss master's info): the
/// chance of each attack and what each attack does. An attack tied to a part that is broken is
/// replaced by its override attack.
/// </summary>
public class BossEnemyInfo : MonoBehaviour
{
	// 攻撃の抽選
	[System.Serializable]
	public class BossAttackProb
	{
		public int prob;				// 確率 (%)
		public bool linkPart;			// パーツと連動
		public int linkPartId;			// 連動するパーツ
		public int overrideAtkId;		// パーツが壊れている時の攻撃
	}

	// 攻撃の内容
	[System.Serializable]
	public class BossAttackInfo
	{
		public int motionId;			// モーション (BossModel.ECharaMotion.eATTACK_0 から)
		public string collisionName;	// 当たり判定 ("battle/boss/" + name)
		public Vector3 collisionPos;	// 当たり判定の位置
		public float damageRate;		// 攻撃力の倍率
		public EStatusAilment ailment;
		public int ailmentPow;
		public EElement element;
		public int elementPow;
		public int stanPow;
		public bool knockBack;
		public float attackWait;		// 攻撃後の待ち (秒)
		public string effectName;		// エフェクト ("battle/boss/effect/" + name)
		public float effectWait;		// エフェクトまでの時間 (秒)
	}

	public BossAttackProb[] m_attackProb = new BossAttackProb[0];
	public BossAttackInfo[] m_attackInfo = new BossAttackInfo[0];
}
