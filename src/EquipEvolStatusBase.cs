using UnityEngine;

/// <summary>
/// The evolution's before and after: the base gear and the gear the recipe makes, with the
/// stats at the level it will have (back to 1 for an arousal without an extra item, kept
/// otherwise), the kind of evolution, and the mark when the base's level is too low.
/// </summary>
public class EquipEvolStatusBase : MonoBehaviour
{
	public EquipIcon	m_sBaseIcon;
	public UILabel		m_sBaseName;
	public UILabel		m_sBaseLevel;
	public UILabel		m_sBaseATK;
	public UILabel		m_sBaseDEF;
	public UILabel		m_sBaseHP;
	public EquipIcon	m_sResultIcon;
	public UILabel		m_sResultName;
	public UILabel		m_sResultLevel;
	public UILabel		m_sResultATK;
	public UILabel		m_sResultDEF;
	public UILabel		m_sResultHP;
	public GameObject	m_goNormal;				// 通常進化
	public GameObject	m_goArousal;			// 覚醒進化
	public GameObject	m_goLevelShortness;		// レベル不足
	public GameObject	m_goNone;				// 未選択

	/// <summary>
	/// useExItem: an extra item is used, which keeps the level through an arousal.
	/// </summary>
	public void SetParam( UserEquipItem baseEquip, Master.RecipeEquipInfo recipe, bool useExItem = false )
	{
		m_goLevelShortness.SetActive( false );
		Master.EquipInfo result = ( recipe != null ) ? MasterData.Equip.Find( recipe.result_cn ) : null;
		m_goNone.SetActive( baseEquip == null || result == null );
		if( baseEquip == null || result == null )
		{
			m_sBaseIcon.SetNone();
			m_sResultIcon.SetNone();
			m_sBaseName.text = m_sBaseLevel.text = m_sBaseATK.text = m_sBaseDEF.text = m_sBaseHP.text = string.Empty;
			m_sResultName.text = m_sResultLevel.text = m_sResultATK.text = m_sResultDEF.text = m_sResultHP.text = string.Empty;
			return;
		}

		int level = baseEquip.m_userData.level;
		m_sBaseIcon.SetParam( baseEquip, EquipIcon.EDispStatus.eNONE, false, false );
		SetStatus( baseEquip.m_masterData, level, m_sBaseName, m_sBaseLevel, m_sBaseATK, m_sBaseDEF, m_sBaseHP );

		bool reset = ( recipe.recipe_type == (int)ERecipeType.eAROUSAL && !useExItem );
		int resultLevel = reset ? 1 : level;
		m_sResultIcon.SetParam( result, resultLevel, EquipIcon.EDispStatus.eNONE, false, false, false, false, false );
		SetStatus( result, resultLevel, m_sResultName, m_sResultLevel, m_sResultATK, m_sResultDEF, m_sResultHP );
	}

	private static void SetStatus( Master.EquipInfo info, int level, UILabel name, UILabel lv, UILabel atk, UILabel def, UILabel hp )
	{
		Master.LevelInfo param = MasterData.Equip.GetLevelInfo( info, level );
		name.text = info.name;
		lv.text = level.ToString();
		atk.text = ( param != null ) ? param.atk.ToString() : "0";
		def.text = ( param != null ) ? param.def.ToString() : "0";
		hp.text = ( param != null ) ? param.hp.ToString() : "0";
	}

	public void SetNormalEvol( bool normal )
	{
		m_goNormal.SetActive( normal );
		m_goArousal.SetActive( !normal );
	}

	/// <summary>
	/// The base has not reached the level the recipe asks for.
	/// </summary>
	public void SetEnoughLevel()
	{
		m_goLevelShortness.SetActive( true );
	}
}
