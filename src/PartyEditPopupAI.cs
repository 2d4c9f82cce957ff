/*
 * Shows a popup that lists every AI-type item for one character. Init stores the character ID and
 * the callback, resets the tween, builds the item list and sorts it. Picking an item asks for
 * confirmation, then calls NetworkManager.SetAI, and only on success passes the item's cn to the
 * callback. Opening the shop reloads the item counts when the shop's callback runs.
 */
using UnityEngine;
using System.Linq;

public class PartyEditPopupAI : MonoBehaviour {
	public delegate void AISelectEvent(int selectAI);
	public GameObject m_goPrefab;

	private int m_iID;
	private AISelectEvent m_sEvent;

	#region 内部関数
	// AI用のアイテムを一覧に格納する関数。
	void MakeBookList(){
		UIGrid grid = GetComponentInChildren<UIGrid>();
		var sortedItems =
			(from x in MasterData.Item.list where x.type == (int)EItemType.eAI select x)
			.ToArray();
		for(var i = 0; i < sortedItems.Length; i++){
			//オブジェクトを生成
			GameObject obj = Instantiate(m_goPrefab) as GameObject;
			
			//位置の調整
			obj.transform.parent = grid.transform;
			obj.transform.localScale = Vector3.one;
			obj.transform.localPosition = Vector3.zero;
			obj.SetActive(true);
			
			//アイテムのテキスト切り替え
			obj.GetComponentInChildren<ItemUsePopupInfo>().Set(sortedItems[i].cn);
			// The name is the display priority and then cn, six digits each, so the Alphabetic
			// sort orders by priority and then cn; for example, priority 5 with cn 120 becomes
			// "000005000120".
			obj.name = sortedItems[i].display_priority.ToString("D6")+
				sortedItems[i].cn.ToString("D6");
		}
		grid.Reposition();
	}
	#endregion

	#region Unity Interface
	public void Init( int id, AISelectEvent callback ){
		m_iID = id;
		m_sEvent = callback;

		CharaInfo info = GameStateManager.CharaList.Find(id);
		// For an unknown character the popup is left without a list or sound.
		if( null == info ) return;

		UITweenReset tween = gameObject.GetComponentInChildren<UITweenReset>();
		tween.ResetTween( true );

		MakeBookList();

		UIGrid grid = GetComponentInChildren<UIGrid>();
		grid.sorting = UIGrid.Sorting.Alphabetic;
		grid.Reposition();

		Sound_Manager.SE.PlaySE( ESEMenuKind.eWINDOW_OPEN );

	}
	#endregion

	#region GUI Event Handler
	public void OnSelect( int cn ){
		PopupManager.CreateUseConfirm( cn, ( popupAct) =>{
		if( popupAct == EAction.ePROGRESS ){
			NetworkManager.SetAI( m_iID, cn, ( act) =>{
			if( act == EAction.ePROGRESS ){
				if( null != m_sEvent ){
					m_sEvent( cn );
				}
			}
			});
		}});
	}

	public void OnOpenShop(){
		UnityEngine.GameObject shopObj = Instantiate( Resources.Load( "UI/Common/PopupShopItem" ) ) as UnityEngine.GameObject;
		Vector3 pos = Vector3.zero;
		// Moves the shop 10 units lower on z than this popup.
		pos.z = gameObject.transform.localPosition.z-10;
		shopObj.transform.localPosition = pos;
		PartySelectBuyItem win = shopObj.GetComponent< PartySelectBuyItem >();
		win.Open( EItemType.eAI, () => {
			// AIの個数再読み込み
			UIGrid grid = GetComponentInChildren<UIGrid>();
			foreach (var item in grid.transform) {
				// Items without ItemUsePopupInfo are skipped.
				ItemUsePopupInfo info = ((Transform)item).GetComponentInChildren<ItemUsePopupInfo>();
				if( info != null )
					info.Reload();
			}
		});
	}

	public void OnClose(){
		Destroy( gameObject );
	}
	#endregion
}
