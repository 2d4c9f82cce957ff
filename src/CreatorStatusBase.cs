using UnityEngine;

/// <summary>
/// The creator's (造形) status panel: the chosen base gear and the modifier that would go onto it,
/// with its ability; without a modifier the "none" mark shows.
/// </summary>
public class CreatorStatusBase : MonoBehaviour
{
	public EquipIcon	m_sEquipIcon;			// ベース装備
	public UILabel		m_sEquipName;
	public GameObject	m_goEquipNone;			// ベース未選択
	public UITexture	m_texModifier;			// 設計図
	public UILabel		m_sModifierName;
	public UILabel		m_sAbilityName;
	public UILabel		m_sAbilityDetail;
	public GameObject	m_goModifierNone;		// 設計図未選択

	public void SetEquip( UserEquipItem equip )
	{
		m_goEquipNone.SetActive( equip == null );
		if( equip == null )
		{
			m_sEquipIcon.SetNone();
			m_sEquipName.text = string.Empty;
			return;
		}
		m_sEquipIcon.SetParam( equip, EquipIcon.EDispStatus.eNONE, false, false );
		m_sEquipName.text = equip.m_masterData.name;
	}

	public void SetModifier( int cn )
	{
		Master.ModifierInfo info = MasterData.Modifier.Find( cn );
		if( info == null )
		{
			SetModifierNone();
			return;
		}
		m_goModifierNone.SetActive( false );
		m_texModifier.gameObject.SetActive( true );
		AttachAssetBundleTexture.Set( m_texModifier, GameStateManager.GetPlanIconTexturePath( ( 0 < info.icon_cn ) ? info.icon_cn : info.cn ) );
		m_sModifierName.text = info.name;
		Master.AbilityInfo ability = MasterData.Ability.Find( info.ability_cn );
		m_sAbilityName.text = ( ability != null ) ? ability.name : "なし";
		m_sAbilityDetail.text = ( ability != null ) ? ability.detail : string.Empty;
	}

	public void SetModifierNone()
	{
		m_goModifierNone.SetActive( true );
		m_texModifier.gameObject.SetActive( false );
		m_sModifierName.text = string.Empty;
		m_sAbilityName.text = string.Empty;
		m_sAbilityDetail.text = string.Empty;
	}
}
