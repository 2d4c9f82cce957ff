using UnityEngine;

/// <summary>
/// One recipe row of the evolution lists: the gear it makes, with its stats at the level it will
/// have (1 after an arousal, the base's level after a normal evolution). A tap chooses the recipe
/// when the list gave a select action.
/// </summary>
public class EquipEvolStatusListItem : MonoBehaviour
{
	public EquipIcon	m_sIcon;
	public UILabel		m_sName;
	public UILabel		m_sLevel;
	public UILabel		m_sATK;
	public UILabel		m_sDEF;
	public UILabel		m_sHP;
	public GameObject	m_goArousal;			// 覚醒進化

	private Master.RecipeEquipInfo					m_sRecipe;
	private System.Action<Master.RecipeEquipInfo>	m_dSelect;

	public virtual void Init( Master.RecipeEquipInfo recipe, InventoryEquipInfo baseItem )
	{
		m_sRecipe = recipe;
		Master.EquipInfo result = MasterData.Equip.Find( recipe.result_cn );
		bool arousal = ( recipe.recipe_type == (int)ERecipeType.eAROUSAL );
		m_goArousal.SetActive( arousal );
		if( result == null )
		{
			m_sIcon.SetNone();
			m_sName.text = string.Empty;
			return;
		}
		int level = ( arousal || baseItem == null ) ? 1 : baseItem.level;
		m_sIcon.SetParam( result, level, EquipIcon.EDispStatus.eNONE, false, false, false, false, false );
		Master.LevelInfo param = MasterData.Equip.GetLevelInfo( result, level );
		m_sName.text = result.name;
		m_sLevel.text = level.ToString();
		m_sATK.text = ( param != null ) ? param.atk.ToString() : "0";
		m_sDEF.text = ( param != null ) ? param.def.ToString() : "0";
		m_sHP.text = ( param != null ) ? param.hp.ToString() : "0";
	}

	public void SetSelectDelegate( System.Action<Master.RecipeEquipInfo> select )
	{
		m_dSelect = select;
	}

	void OnClick()
	{
		if( m_dSelect != null && m_sRecipe != null )
		{
			m_dSelect( m_sRecipe );
		}
	}
}
