/*
 * Builds a scrolling strip of notice banners from GameStateManager.Notice. Start hides the object
 * until the mix tutorial is cleared. Otherwise CreateList instantiates one plate per displayable
 * notice under the grid, and the object stays active only if at least one plate was made.
 * Reposition marks each banner texture as changed.
 */
using UnityEngine;
using System.Collections.Generic;
using P31RestKit;
using Master;

/// <summary>
/// バナー表示に使用される画像で構成される物
/// NOAHプロモーションに使用可能
/// </summary>
public class Launcher_BannerList : MonoBehaviour
{
	void Start()
	{
		if ( !GameStateManager.Tutorial.IsClear( ETutorial.eMAIN_MIX ) )
		{
			gameObject.SetActive( false );
			return;
		}
		gameObject.SetActive( 0 < CreateList() );
	}

	void Update()
	{
		var begin = m_vList[0].gameObject;
		var end = m_vList[m_vList.Count - 1].gameObject;
		var beginWidget = begin.GetComponent<UIWidget>();

		bool isVisibleNext = beginWidget.isVisible;
	}

	/// <summary>
	/// リストの生成
	/// </summary>
	/// <returns></returns>
	int CreateList()
	{
		int index = 0;
		foreach ( var notice in GameStateManager.Notice.bunner )
		{
			// eNONE notices are never shown. eNOAH notices are skipped when server mode is 4, when
			// either ID is not positive, or when IsEnableNoahOffer is true. Any notice without an
			// asset_url is skipped as well.
			switch ( (ENoticeType)notice.type )
			{
			case ENoticeType.eNONE:
				// 常に非表示
				continue;
			case ENoticeType.eNOAH:
				// NOAH ユーザーIDを持たない場合は非表示
				if ( GameStateManager.ResData.server.mode == 4 ||
					0 >= GameStateManager.NOAHID ||
					0 >= GameStateManager.UserID ||
					GameStateManager.IsEnableNoahOffer() )
				{
					continue;
				}
				break;
			}

			if ( string.IsNullOrEmpty( notice.asset_url ) )
			{
				continue;
			}
			GameObject obj = Util.InstantiateInChildren( m_goPlatePrefab, m_sGrid.transform );
			// Names are zero-padded to five digits (00000, 00001 and so on), so name order matches
			// creation order.
			obj.name = index.ToString( "D5" );
			Launcher_InfoBanner script = obj.GetComponent<Launcher_InfoBanner>();
			script.Init( notice );
			m_vList.Add( script );

			index++;
		}

		m_sGrid.Reposition();
		m_sArrow.Reset();

		return index;
	}

	/// <summary>
	/// リポジションを行うタイミングで呼び出す
	/// </summary>
	public void Reposition()
	{
		foreach ( var list in m_vList )
		{
			list.m_sTexture.MarkAsChanged();
		}
	}

	List<Launcher_InfoBanner> m_vList = new List<Launcher_InfoBanner>();

	/// <summary>
	/// プレハブ設定
	/// </summary>
	public GameObject m_goPlatePrefab;


	/// <summary>
	/// グリッド設定
	/// </summary>
	public UIGrid m_sGrid;
	/// <summary>
	/// スクロールビュー
	/// </summary>
	public UIScrollView m_sScrollView;

	/// <summary>
	/// スクロール矢印
	/// </summary>
	public ScrollListArrow m_sArrow;

	public GameObject[] m_asArrow;
}
