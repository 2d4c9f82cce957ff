using UnityEngine;

/// <summary>
/// Icon of a modifier (design plan): picture, the count (the one given, or the player's own
/// stock), and the new, grey-out, selection, selection effect and sale marks. A long tap opens the
/// modifier's detail.
/// </summary>
public class PlanIcon : PageIconBase
{
	public UITexture	m_texIcon;				// 設計図アイコン
	public UILabel		m_sNum;					// 個数
	public GameObject	m_goNew;				// NEW
	public GameObject	m_goDisable;			// グレーアウト
	public GameObject	m_goSelect;				// 選択枠
	public GameObject	m_goSelectEffect;		// 選択エフェクト
	public GameObject	m_goVend;				// 売却

	private Master.ModifierInfo	m_sModifier;

	public Master.ModifierInfo Modifier { get { return m_sModifier; } }

	/// <summary>
	/// num 0 or less shows the player's stock of the modifier; a count of 0 hides the number.
	/// </summary>
	public void SetParam( int cn, bool isNew = false, int num = 0, bool isGray = false, bool isSelect = false, bool isVend = false )
	{
		m_sModifier = MasterData.Modifier.Find( cn );
		if( m_sModifier == null )
		{
			gameObject.SetActive( false );
			return;
		}
		AttachAssetBundleTexture.Set( m_texIcon, GameStateManager.GetPlanIconTexturePath( ( 0 < m_sModifier.icon_cn ) ? m_sModifier.icon_cn : m_sModifier.cn ) );

		int count = num;
		if( count <= 0 && GameStateManager.Inventory != null && GameStateManager.Inventory.modifier != null )
		{
			InventoryModifier have = GameStateManager.Inventory.GetModifier( cn );
			count = ( have != null ) ? have.count : 0;
		}
		m_sNum.gameObject.SetActive( 0 < count );
		m_sNum.text = "×" + count.ToString();

		m_goNew.SetActive( isNew );
		m_goDisable.SetActive( isGray );
		m_isEnable = !isGray;
		m_goSelect.SetActive( isSelect );
		m_goVend.SetActive( isVend );
		SetSelectEffect( false );
		gameObject.SetActive( true );
	}

	public void SetSelectEffect( bool enable )
	{
		m_goSelectEffect.SetActive( enable );
	}

	public override void ResetParam()
	{
		m_sModifier = null;
		base.ResetParam();
	}

	public void OnLongTap()
	{
		if( m_sModifier != null )
		{
			DetailModifier.CreateInit( m_sModifier.cn );
		}
	}
}
