/*
 * Shows a modifier's detail popup: name, granted ability, type icon, price and, for non-viewable
 * equipment types, a 3D model. Create instantiates the prefab, and CreateInit also fills it from
 * master data by cn. While the object is active the launcher is dismissed. It is brought back when
 * the object is disabled, which Unity also does when the object is destroyed after OnCloseEnd.
 */
using UnityEngine;
using System.Linq;

public class DetailModifier : MonoBehaviour {
	public UILabel			m_modName;
	public UILabel			m_abilityName;
	public UILabel			m_abilityDetail;
	public UISprite			m_typeIcon;
	public UILabel			m_priceNum;
	public UISprite			m_priceIcon;
	public AnimationController			m_sAnim;
	public EquipStatueModel	m_sModel;

	private bool m_bDismiss;

	//-------------------------------------------------------
	//	生成	指定したCNを初期化
	//-------------------------------------------------------
	public static DetailModifier CreateInit( int cn )
	{
		var instance = DetailModifier.Create();
		instance.Init( cn );
		return instance;
	}

	//-------------------------------------------------------
	//	生成
	//-------------------------------------------------------
	public static DetailModifier Create()
	{
		GameObject	prefab		= UnityEngine.Object.Instantiate( Resources.Load( "UI/Info/InfoArmorPlan" ) ) as GameObject;
		if( prefab == null )
		{
			return null;
		}

		Vector3	pos		= Vector3.zero;
		pos.z		= -1f;
		prefab.transform.localPosition	= pos;

		DetailModifier view	= prefab.GetComponent<DetailModifier>();
		if( view == null )
		{
			return null;
		}
		return view;
	}

	//-------------------------------------------------------
	//	MasterData から Modifierの該当cnデータを初期化
	//-------------------------------------------------------
	public void Init( int cn )
	{
		var modifier	= MasterData.Modifier.Find( cn );
		if( modifier == null )
		{
			// An unknown cn returns early, which leaves the prefab's texts in place and skips the
			// in-animation.
			return;
		}

		// 名称ラベル
		m_modName.text	= modifier.name;

		// アビリティ
		var ability		= MasterData.Ability.Find( modifier.ability_cn );
		m_abilityName.text		= ability.name;
		m_abilityDetail.text	= ability.detail;


		m_typeIcon.spriteName	= UIDefine.GetModifierTypeSpriteName( modifier.equip_type );


		var priceInfo	= MasterData.Price.Find( modifier.price_cn );
		// 値段アイテム(一応リストチェック)
		var escrowItem	= (priceInfo != null) ? priceInfo.item.FirstOrDefault() : null;

		m_priceNum.gameObject.SetActive( escrowItem != null );
		m_priceIcon.gameObject.SetActive( escrowItem != null );

		if( escrowItem != null )
		{
			m_priceNum.text			= escrowItem.count.ToString();
			m_priceIcon.spriteName	= GameStateManager.GetItemIconSpriteName( escrowItem.cn );
		}

		Master.EquipType equipInfo		= null;

		EEquipmentType equipment		= EEquipmentType.eNONE;
		// Only the first equip_type entry decides the model; with no entries, equipInfo stays null
		// and no model is set.
		if( modifier.equip_type.Length > 0 )
		{
			equipInfo		= MasterData.Equip.FindType( (uint)modifier.equip_type[0].type );
			equipment		= GameUtil.EquipTypeToEquipmentType( (EEquipType)modifier.equip_type[0].type );
		}

		// 武器のみカテゴリの武器に変更
		if( equipInfo != null && equipInfo.category != (uint)EEquipCategory.eVIEWABLE )
		{
			m_sModel.ChangeEquip( modifier.model_id + 10000000, (EEquipCategory)equipInfo.category, equipment );
			m_sModel.SetLayer( LayerMask.NameToLayer( "Chara" ) );
		}
		m_sAnim.PlayInAnimation();
	}

	// ランチャー表示非表示切り替え
	// 有効なタイミングで呼ぶ必要あり
	private void SetDispLauncher( bool disp ) {
		LauncherManager	launcher	= Object.FindObjectOfType( typeof( LauncherManager ) ) as LauncherManager;
		if( null != launcher ) {
			if( disp ) {
				if( m_bDismiss ) {
					m_bDismiss = launcher.Bllingin();
				}
			} else {
				m_bDismiss = launcher.Dismiss();
			}
		}
	}

	// アクティブになった
	private void OnEnable() {
		SetDispLauncher( false );
	}
	// アクティブでなくなった
	private void OnDisable() {
		SetDispLauncher( true );
	}

	/// <summary>
	/// Starts the out-animation only; the object is removed later by OnCloseEnd.
	/// </summary>
	public void OnClose()
	{
		m_sAnim.PlayOutAnimation();
	}

	public void OnCloseEnd()
	{
		Destroy( this.gameObject );
	}
}
