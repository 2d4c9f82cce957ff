using UnityEngine;

#region BattleFlickSkillInfo
/// <summary>
/// Raw master-data record whose fields use double-width types as stored. BattleFlickSkillInfo
/// converts each one into the float/bool form the battle states read.
/// </summary>
public class BattleFlickSkillInfoBase
{
	/// <summary>
	/// スキルＩＤ(進行度直結)
	/// </summary>
	public System.Int32	 m_id;

	/// <summary>
	/// 名称
	/// </summary>
	public System.String m_name;

	/// <summary>
	/// タイプ(指定無しでもok)
	/// </summary>
	public System.Int32 m_type;

	/// <summary>
	/// 倍率(0.5)
	/// </summary>
	public System.Double m_atkRate;

	/// <summary>
	/// エフェクト座標Ｘ
	/// </summary>
	public System.Double m_effectX;

	/// <summary>
	/// エフェクト座標Ｙ
	/// </summary>
	public System.Double m_effectY;

	/// <summary>
	/// エフェクト座標Ｚ
	/// </summary>
	public System.Double m_effectZ;

	/// <summary>
	/// エフェクト名(当たり判定サイズ)
	/// </summary>
	public System.String m_effectName;

	/// <summary>
	/// ターゲットエリア中心座標Ｘ(キャラクタ正面から0.6とか)
	/// </summary>
	public System.Double m_targetX;

	/// <summary>
	/// ターゲットエリア中心座標Ｙ(０固定)
	/// </summary>
	public System.Double m_targetY;

	/// <summary>
	/// ターゲットエリア中心座標Ｚ(処理コードで指定するのでデータ内は０固定)
	/// </summary>
	public System.Double m_targetZ;

	/// <summary>
	/// エネミーを探すコリジョントリガーの名前(ワンタッチ攻撃と共通化の為)
	/// </summary>
	public System.String m_colName;

	/// <summary>
	/// 属性
	/// </summary>
	public System.Int32 m_element;

	/// <summary>
	/// 属性パワー(実数値)
	/// </summary>
	public System.Int32 m_elementPow;

	/// <summary>
	/// 状態異常
	/// </summary>
	public System.Int32 m_ailment;

	/// <summary>
	/// 状態異常度
	/// </summary>
	public System.Int32 m_ailmentPow;

	/// <summary>
	/// 攻撃フレーム１
	/// </summary>
	public System.Double m_atkFrame1;

	/// <summary>
	/// 攻撃フレーム２
	/// </summary>
	public System.Double m_atkFrame2;

	/// <summary>
	/// 攻撃フレーム３
	/// </summary>
	public System.Double m_atkFrame3;

	/// <summary>
	/// 浮かせ(1で浮く)
	/// </summary>
	public System.Int32 m_bKnockBack;

	/// <summary>
	/// 気絶値
	/// </summary>
	public System.Int32 m_stan;

	/// <summary>
	/// シールド破壊値
	/// </summary>
	public System.Int32 m_shieldBreak;

	/// <summary>
	/// 表示名
	/// </summary>
	public System.String m_dispName;

	/// <summary>
	/// モーション名指定
	/// </summary>
	public System.String m_motionName;
}

/// <summary>
/// Runtime form of a flick skill. Doubles become float and the knock-back flag becomes bool, so the
/// states can use the values directly with Unity float math.
/// </summary>
public class BattleFlickSkillInfo
{
	/// <summary>
	/// スキルＩＤ(進行度直結)
	/// </summary>
	public int		m_id;

	/// <summary>
	/// 名称
	/// </summary>
	public string	m_name;

	/// <summary>
	/// タイプ(指定無しでもok)
	/// </summary>
	public int	m_type;

	/// <summary>
	/// 倍率(0.5)
	/// </summary>
	public float	m_atkRate;

	/// <summary>
	/// エフェクト座標Ｘ
	/// </summary>
	public float	m_effectX;

	/// <summary>
	/// エフェクト座標Ｙ
	/// </summary>
	public float m_effectY;

	/// <summary>
	/// エフェクト座標Ｚ
	/// </summary>
	public float m_effectZ;

	/// <summary>
	/// エフェクト名(当たり判定サイズ)
	/// </summary>
	public string m_effectName;

	/// <summary>
	/// ターゲットエリア中心座標Ｘ(キャラクタ正面から0.6とか)
	/// </summary>
	public float	m_targetX;

	/// <summary>
	/// ターゲットエリア中心座標Ｙ(０固定)
	/// </summary>
	public float	m_targetY;

	/// <summary>
	/// ターゲットエリア中心座標Ｚ(処理コードで指定するのでデータ内は０固定)
	/// </summary>
	public float	m_targetZ;

	/// <summary>
	/// エネミーを探すコリジョントリガーの名前(ワンタッチ攻撃と共通化の為)
	/// </summary>
	public string	m_colName;

	/// <summary>
	/// 属性
	/// </summary>
	public int m_element;

	/// <summary>
	/// 属性パワー(実数値)
	/// </summary>
	public int m_elementPow;

	/// <summary>
	/// 状態異常
	/// </summary>
	public int	m_ailment;

	/// <summary>
	/// 状態異常度
	/// </summary>
	public int m_ailmentPow;

	/// <summary>
	/// 攻撃フレーム１
	/// </summary>
	public float	m_atkFrame1;

	/// <summary>
	/// 攻撃フレーム２
	/// </summary>
	public float	m_atkFrame2;

	/// <summary>
	/// 攻撃フレーム３
	/// </summary>
	public float	m_atkFrame3;

	/// <summary>
	/// 浮かせ(1で浮く)
	/// </summary>
	public bool		m_bKnockBack;

	/// <summary>
	/// 気絶値
	/// </summary>
	public int m_stan;

	/// <summary>
	/// シールド破壊値
	/// </summary>
	public int m_shieldBreak;

	/// <summary>
	/// 表示名
	/// </summary>
	public string	m_dispName;

	/// <summary>
	/// モーション名指定
	/// </summary>
	public string	m_motionName;

	public BattleFlickSkillInfo() { }
	/// <summary>
	/// Copies every field from the raw record, narrowing doubles to float. A value such as 0.1 may
	/// lose precision in the cast.
	/// </summary>
	public BattleFlickSkillInfo( BattleFlickSkillInfoBase data ) {
		m_id = data.m_id;
		m_name = data.m_name;
		m_type = data.m_type;
		m_atkRate = ( float )data.m_atkRate;
		m_effectX = ( float )data.m_effectX;
		m_effectY = ( float )data.m_effectY;
		m_effectZ = ( float )data.m_effectZ;
		m_effectName = data.m_effectName;
		m_targetX = ( float )data.m_targetX;
		m_targetY = ( float )data.m_targetY;
		m_targetZ = ( float )data.m_targetZ;
		m_colName = data.m_colName;
		m_element = data.m_element;
		m_elementPow = data.m_elementPow;
		m_ailment = data.m_ailment;
		m_ailmentPow = data.m_ailmentPow;
		m_atkFrame1 = ( float )data.m_atkFrame1;
		m_atkFrame2 = ( float )data.m_atkFrame2;
		m_atkFrame3 = ( float )data.m_atkFrame3;
		// Only exactly 1 enables knock-back. 0, 2 or any negative value all give false.
		m_bKnockBack = data.m_bKnockBack == 1 ? true : false;
		m_stan = data.m_stan;
		m_shieldBreak = data.m_shieldBreak;
		m_dispName = data.m_dispName;
		m_motionName = data.m_motionName;
	}
}

public static class MasterFlick
{
	/// <summary>
	/// Must be assigned before Find is called. A null array throws on Length, and an empty array
	/// throws on the fallback index.
	/// </summary>
	public static BattleFlickSkillInfo[] FlickSkillInfo { get; set; }

	/// <summary>
	/// Linear search by m_id. The first match wins, so a duplicate id shadows any later record with
	/// the same id.
	/// </summary>
	public static BattleFlickSkillInfo Find(int cn)
	{
		for (int i = 0; i < FlickSkillInfo.Length; i++) {
			if (FlickSkillInfo[i].m_id == cn) return FlickSkillInfo[i];
		}
		// An unknown id falls back to the first record instead of returning null. Callers
		// therefore never see null, but they may silently get the wrong skill.
		return FlickSkillInfo[0];
	}
}
#endregion
