/*
 * Drives the world map screen. Start waits for the fade-in, plays the in animation and BGM, and
 * fills the country plates starting from the last played country. Plates with no matching area are
 * destroyed. Choosing a country records it, plays the out animation and loads its field map if the
 * area is enabled; otherwise the screen reopens. Update shows the detail of the centred plate.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Master;

/**
 * メニュー全体の動きを管理する.
 */
public class WorldMapManager : MonoBehaviour
{
	// 各国を表示するプレート.
	[SerializeField]
	public WorldMap_ScrollList[]		m_asPlateList;	// 国表示プレート:エディタで設定.
	// チュートリアルメッセージ.
	[SerializeField]
	public TutorialMessageWindow		m_sTutorialMsg	= null;
	[SerializeField]
	public GameObject					m_goNext;
	[SerializeField]
	public AnimationController			m_sAnimationCtrl;
	[SerializeField]
	public UILabel						m_sCountryInfoText;
	[SerializeField]
	public UIWrapContent				m_sWrap;

	public UICenterOnChild				m_sCenterObject;	// scroll
	public GameObject[]					m_goCountryList;	// 国
	public GameObject[]					m_goNextCountryList;	// 国連鎖
	private int							m_iNextWorld;	// 進める国ID.
	private	bool						m_bOutStarted = false;

	/**
	 * 開始処理.
	 */
	IEnumerator Start()
	{
		m_bOutStarted = false;

		m_goNext.SetActive( false );

		while( false == FadeController.IsFadeIn )
		{
			yield return true;
		}

		m_sAnimationCtrl.PlayInAnimation();

		Sound_Manager.BGM.Play(EBGMKind.eBGM_MAP, 0.5f, true);
		
		// 現在プレイ中の国を中心にして表示する.
		int 	nNow 	= GameStateManager.LastNormalCountry - 1;
		for( int i = 0; i < m_asPlateList.Length; ++i )
		{
			// Ids wrap around the plate count, starting at the last played country: with 5 plates
			// and LastNormalCountry 4, nNow is 3 and the plates get ids 4, 5, 1, 2, 3.
			int id =
                Mathf.Abs( ((nNow + i) % m_asPlateList.Length) + 1 );
			AreaInfo area = MasterData.World.FindArea(
				1, 1, id);
			if (area != null)
			{
				m_asPlateList[ i ].Init( area );
			}
			else
			{
				Destroy( m_asPlateList[ i ].gameObject );
			}
		}

		m_goNext.SetActive( false );
	}

	/**
	 * 次の国へ.
	 */
	public void	GotoNext()
	{
		GotoCountry( m_iNextWorld );
	}
	
	// 国決定.
	public void	GotoCountry( int countryID )
	{
		// The flag blocks a second selection once leaving has begun; LoadWorldmap clears it again
		// when the area is not enabled.
		if (m_bOutStarted)
		{
			return;
		}
		m_bOutStarted = true;

		// QuestManagerのフィールドに設定しておく.
		QuestManager.WorldID	= GameStateManager.Common.LastCountry = countryID;

		m_sAnimationCtrl.PlayOutAnimation();
		
		Sound_Manager.SE.PlaySE( ESEMenuKind.eWORLD_CHANGE );
		
		StartCoroutine( LoadWorldmap() );
	}

	/**
	 * マップのロード.
	 */
	IEnumerator LoadWorldmap()
	{
		// クエストマネージャーのフィールドに決定した国IDを設定しておく.
		int		nCountry	= GameStateManager.Common.LastCountry;

		if (!GameStateManager.CheckEnableArea(nCountry))
		{
			// An area that is not enabled stops here without a map change; the screen is shown again
			// and accepts input.
			m_sAnimationCtrl.PlayInAnimation();
			m_bOutStarted = false;
			yield break;
		}

		// フィールド置き換え.
		GameStateManager.ChangeFieldMap(nCountry);
	}

	void Update()
	{
		var uic = m_sCenterObject.centeredObject.GetComponent<WorldMap_ScrollList>();
		if (uic != null)
		{
			m_sCountryInfoText.text = uic.Detail;
		}
		else
		{
			m_sCountryInfoText.text = string.Empty;
		}
	}
}
