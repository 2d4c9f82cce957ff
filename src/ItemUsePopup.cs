/*
 * Lists every master item of m_itemType as buttons in a grid and forwards a tapped item number to
 * the callback given to Init. Open and Reload rebuild the list, OnOpenShop opens a shop popup
 * whose callback rebuilds it, Close plays the child tweens, and OnClose destroys the entries and
 * hides the popup.
 */
using UnityEngine;
using System.Linq;

public class ItemUsePopup : MonoBehaviour 
{
	public delegate void ItemSelectEvent( int itemCn );

	public ItemUsePopupInfo m_goPrefab;

	public UIGrid m_grid;

	public UITweenReset m_tweenReset;

	int m_iID;

	ItemSelectEvent m_sEvent;

	public EItemType m_itemType;
	/// <summary>
	/// 商品ボタン作成
	/// </summary>
	void MakeItemList()
	{
		if( m_grid == null )
		{
			m_grid = GetComponentInChildren<UIGrid>();
		}

		Master.ItemInfo[] itemList = MasterData.Item.list.Where( x => x.type == (int)m_itemType ).ToArray();			

		for( int i = 0; i < itemList.Length; ++i )
		{
			//	インスタンス生成
			ItemUsePopupInfo info = Object.Instantiate( m_goPrefab ) as ItemUsePopupInfo;
			
			m_grid.AddChild( info.transform );
			info.transform.localScale = Vector3.one;
			info.transform.localPosition = Vector3.zero;
			info.gameObject.SetActive( true );

			// Each entry is named by zero-padded display priority and then item number, e.g.
			// priority 3 and cn 12 give 000003000012, so the alphabetic sort orders by priority,
			// then by cn.
			info.Set( itemList[ i ].cn, this );
			//	Table上の名前を指定する。
			info.name = itemList[ i ].display_priority.ToString("D6") + itemList[ i ].cn.ToString("D6");
		}

		m_grid.sorting = UIGrid.Sorting.Alphabetic;
		m_grid.Reposition();
		
		//	リポジショニングしたらここのチェックをオンにして更新を有効に
		m_grid.enabled = true;
	}

	/// <summary>
	/// リロードさせて再計算・再配置させる
	/// </summary>
	public void Reload()
	{
		foreach( Transform trans in m_grid.transform )
		{
			if( trans != null )
			{
				// Old entries are detached and destroyed before MakeItemList creates a fresh set.
				m_grid.RemoveChild( trans );
				trans.gameObject.SetActive( false );
				GameObject.Destroy( trans.gameObject );
			}
		}

		//	ドロップリスト作り直す
		MakeItemList();
	}

	public void Init( ItemSelectEvent callback )
	{
		m_sEvent = callback;
	}

	public void Open()
	{
		Reload();
		gameObject.SetActive( true );
	}

	public void Close()
	{
		foreach( var play in gameObject.GetComponentsInChildren<UIPlayTween>() )
		{
			play.Play( true );
		}
	}

	public void OnTapItem( int cn )
	{
		m_sEvent( cn );
	}

	public void OnOpenShop()
	{
		GameObject go = Object.Instantiate( Resources.Load( "UI/Common/PopupShopItem" ) ) as GameObject;
		PartySelectBuyItem buy = go.GetComponent< PartySelectBuyItem >();
		buy.Open( m_itemType, () => { Reload(); } );
	}

	public void OnClose()
	{
		foreach( Transform trans in m_grid.transform )
		{
			if( trans != null )
			{
				GameObject.Destroy( trans.gameObject );
			}
		}

		gameObject.SetActive( false );
	}
}
