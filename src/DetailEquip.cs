using UnityEngine;

/// <summary>
/// Detail popup of a piece of gear (InfoArmor): card, name, description, level and stats,
/// element, the modifier's ability and, for the player's own gear, the protect switch. The
/// launcher is hidden while it shows; it goes away after its out animation.
/// </summary>
public class DetailEquip : MonoBehaviour
{
	public AnimationController	m_sAnim;
	public CardParam			m_sCard;
	public UILabel				m_sName;
	public UILabel				m_sDetail;
	public UILabel				m_sLevel;
	public UILabel				m_sHP;
	public UILabel				m_sATK;
	public UILabel				m_sDEF;
	public UILabel				m_sCost;
	public ElementIcon			m_sElement;
	public UILabel				m_sAbilityName;			// 造形のアビリティ
	public UILabel				m_sAbilityDetail;
	public GameObject			m_goCustodyButton;		// 保護切り替え
	public GameObject			m_goCustodyOn;			// 保護中

	private long	m_lID = 0;
	private bool	m_bDismiss;

	/// <summary>
	/// Null when the prefab lacks this component.
	/// </summary>
	public static DetailEquip Create()
	{
		GameObject obj = Object.Instantiate( Resources.Load( "UI/Info/InfoArmor" ) ) as GameObject;
		Vector3 pos = Vector3.zero;
		// In front of the UI at depth 0, as DetailModifier.
		pos.z = -1f;
		obj.transform.localPosition = pos;
		return obj.GetComponent<DetailEquip>();
	}

	/// <summary>
	/// The player's gear of inventory id; readOnly hides the protect switch.
	/// </summary>
	public static DetailEquip Create( long id, bool readOnly )
	{
		DetailEquip view = Create();
		view.Init( id, readOnly );
		return view;
	}

	public void Init( long id, bool readOnly )
	{
		InventoryEquipInfo info = GameStateManager.Inventory.GetEquip( id );
		if( info == null )
		{
			InitDefault( 0, 1 );
			return;
		}
		m_lID = id;
		Disp( MasterData.Equip.Find( info.cn ), info.level, info.modifier );
		m_sCard.Init( info );
		m_goCustodyButton.SetActive( !readOnly );
		m_goCustodyOn.SetActive( 0 < info.custody );
	}

	/// <summary>
	/// Gear from the master alone (a lineup, a reward, the dictionary) at level.
	/// </summary>
	public void InitDefault( int cn, int level )
	{
		m_lID = 0;
		m_goCustodyButton.SetActive( false );
		m_goCustodyOn.SetActive( false );
		Master.EquipInfo master = MasterData.Equip.Find( cn );
		if( master != null )
		{
			Disp( master, level, 0 );
			m_sCard.Init( master, level );
		}
		else
		{
			Open();
		}
	}

	private void Disp( Master.EquipInfo master, int level, int modifierCn )
	{
		m_sName.text = master.name;
		m_sDetail.text = master.detail;
		m_sLevel.text = level.ToString();
		m_sCost.text = master.cost.ToString();
		Master.LevelInfo param = MasterData.Equip.GetLevelInfo( master, level );
		m_sHP.text = ( param != null ) ? param.hp.ToString() : "0";
		m_sATK.text = ( param != null ) ? param.atk.ToString() : "0";
		m_sDEF.text = ( param != null ) ? param.def.ToString() : "0";

		// Weapons show their attack element, other gear its resistance.
		Master.EquipType type = MasterData.Equip.FindType( master.type );
		bool weapon = ( type != null && type.category == (int)EEquipCategory.eWEAPON );
		m_sElement.Init( weapon ? master.affe : master.regi );

		Master.ModifierInfo modifier = ( 0 < modifierCn ) ? MasterData.Modifier.Find( modifierCn ) : null;
		Master.AbilityInfo ability = ( modifier != null ) ? MasterData.Ability.Find( modifier.ability_cn ) : null;
		m_sAbilityName.text = ( ability != null ) ? ability.name : "なし";
		m_sAbilityDetail.text = ( ability != null ) ? ability.detail : string.Empty;
		Open();
	}

	private void Open()
	{
		gameObject.SetActive( true );
		m_sAnim.SetOnEndMethod( gameObject, "OnCloseEnd" );
		m_sAnim.PlayInAnimation();
		Sound_Manager.SE.PlaySE( ESEMenuKind.eBOOK_NEXT_1, false );
	}

	/// <summary>
	/// 保護の切り替え: sent to the server; the mark follows the inventory it answers with.
	/// </summary>
	public void OnCustody()
	{
		InventoryEquipInfo info = GameStateManager.Inventory.GetEquip( m_lID );
		if( info == null )
		{
			return;
		}
		NetworkManager.EquipProtect( m_lID, info.custody <= 0, ( EAction result ) =>
		{
			InventoryEquipInfo after = GameStateManager.Inventory.GetEquip( m_lID );
			if( this != null && after != null )
			{
				m_goCustodyOn.SetActive( 0 < after.custody );
			}
		} );
	}

	// ランチャー表示非表示切り替え
	private void SetDispLauncher( bool disp )
	{
		LauncherManager launcher = FindObjectOfType<LauncherManager>();
		if( null != launcher )
		{
			if( disp )
			{
				// Only restores the launcher if this popup was the one that dismissed it.
				if( m_bDismiss )
				{
					m_bDismiss = launcher.Bllingin();
				}
			}
			else
			{
				m_bDismiss = launcher.Dismiss();
			}
		}
	}

	private void OnEnable()
	{
		SetDispLauncher( false );
	}

	private void OnDisable()
	{
		SetDispLauncher( true );
	}

	public void OnClose()
	{
		Sound_Manager.SE.PlaySE( ESEMenuKind.eWINDOW_CLOSE );
		m_sAnim.PlayOutAnimation();
	}

	public void OnCloseEnd()
	{
		Destroy( gameObject );
	}
}
