/*
 * Marks one battle-field tile with a numeric ID, a zone type and the character that currently
 * stands on it. The ID comes from the GameObject's name in Start, and the character link is set
 * from outside through SetOnChara. The tile itself has no per-frame work, so other code uses it
 * only as a place to store and read these values.
 */
using UnityEngine;

public class BattleGround : MonoBehaviour {

	//==============================================================================
	// 定義
	//==============================================================================
	//地面の種類
	public enum EGroundType
	{
		ePLAYER_ZONE,		//味方
		eENEMY_ZONE,		//敵
		eEND_ZONE,			//空いた地面
	}
	
	//==============================================================================
	// 変数
	//==============================================================================
	public BattleCharacter		m_onChara;					//対象の地面に乗っているキャラクター
	/// <summary>
	/// Stays 0 until Start has run, and also stays 0 when the name holds no number.
	/// </summary>
	public int					m_id;						//識別ID
	/// <summary>
	/// Set in the inspector, and player zone by default. No code here changes it.
	/// </summary>
	public EGroundType			m_groundType	= EGroundType.ePLAYER_ZONE;	//地面の種類

	//==============================================================================
	/**
	 * 初期化
	 */
	void Start ()
	{
		string name = gameObject.name;
		// For example, an object named "Bgbase_12" leaves "12", which parses to 12. A name without
		// that prefix is parsed whole.
		name = name.Replace("Bgbase_",string.Empty);

		// If parsing fails, TryParse writes 0, so two badly named tiles would share ID 0.
		int.TryParse( name , out m_id );
	}
	
	//==============================================================================
	/**
	 * 更新
	 */
	void Update () {
	
	}

	//==============================================================================
	/**
	 * キャラクターセット
	 */
	public void SetOnChara(BattleCharacter chara)
	{
		// Passing null clears the tile. Nothing here checks whether the character also stands on
		// another tile.
		m_onChara = chara;
	}
	
	//==============================================================================
	/**
	 * キャラクター取得
	 */
	public BattleCharacter GetOnChara()
	{
		return m_onChara;
	}
	
	//==============================================================================
	/**
	 * 地面IDの取得
	 */
	public int GetGroundId()
	{
		return m_id;
	}

	//==============================================================================
	/**
	 * 地面の種類の取得
	 */
	public EGroundType GetGroundType()
	{
		return m_groundType;
	}

}
