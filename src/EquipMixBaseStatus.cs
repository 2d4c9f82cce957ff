using UnityEngine;

/// <summary>
/// The base of the enhancement: its icon, name and level, and what the chosen materials give:
/// the experience added, the level it leads to (within the level cap) and the gauge there, the
/// family matches and the limit breaks.
/// </summary>
public class EquipMixBaseStatus : MonoBehaviour
{
	public EquipIcon	m_sIcon;
	public UILabel		m_sName;
	public UILabel		m_sLevel;				// 現在のレベル
	public UILabel		m_sNextLevel;			// 強化後のレベル
	public GameObject	m_goLevelUp;			// レベルアップする時の矢印
	public UILabel		m_sExp;					// 増える経験値
	public UISprite		m_sGauge;				// 強化後の経験値ゲージ
	public GameObject	m_goFamily;				// ファミリー一致
	public UILabel		m_sFamilyNum;
	public GameObject	m_goLimitBreak;			// 限界突破
	public UILabel		m_sLimitBreak;
	public GameObject	m_goNone;				// ベース未選択

	private UserEquipItem	m_sBase = null;

	public void SetBaseEquip( UserEquipItem equip )
	{
		m_sBase = equip;
		m_goNone.SetActive( equip == null );
		if( equip == null )
		{
			m_sIcon.SetNone();
			m_sName.text = string.Empty;
			m_sLevel.text = string.Empty;
		}
		else
		{
			m_sIcon.SetParam( equip, EquipIcon.EDispStatus.eNONE, false, false );
			m_sName.text = equip.m_masterData.name;
			m_sLevel.text = equip.m_userData.level.ToString();
		}
		SetExp( 0, 0, 0 );
	}

	public UserEquipItem GetBaseEquip()
	{
		return m_sBase;
	}

	/// <summary>
	/// exp: experience the materials give; famCount: materials of the base's family; limitBreak:
	/// limit-break levels they add.
	/// </summary>
	public void SetExp( int exp, int famCount, int limitBreak )
	{
		m_sExp.text = "+" + exp.ToString();
		m_goFamily.SetActive( 0 < famCount );
		m_sFamilyNum.text = famCount.ToString();
		m_goLimitBreak.SetActive( 0 < limitBreak );
		m_sLimitBreak.text = "+" + limitBreak.ToString();

		if( m_sBase == null )
		{
			m_sNextLevel.text = string.Empty;
			m_goLevelUp.SetActive( false );
			m_sGauge.fillAmount = 0f;
			return;
		}
		int total = m_sBase.m_userData.level_exp + exp;
		int level = Mathf.Max( MasterData.Equip.FindEquipLevel( total ), m_sBase.m_userData.level );
		if( 0 < m_sBase.m_userData.level_cap )
		{
			level = Mathf.Min( level, Mathf.Max( m_sBase.m_userData.level_cap, m_sBase.m_userData.level ) );
		}
		m_sNextLevel.text = level.ToString();
		m_goLevelUp.SetActive( m_sBase.m_userData.level < level );

		int baseExp = m_sBase.GetExpLevelBase( level );
		int nextExp = m_sBase.GetExpNextBase( level );
		// No next level (at the cap) shows a full gauge.
		m_sGauge.fillAmount = ( baseExp < nextExp ) ? Mathf.Clamp01( (float)( total - baseExp ) / ( nextExp - baseExp ) ) : 1f;
	}
}
