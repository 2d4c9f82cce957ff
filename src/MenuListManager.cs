/*
 * Runs the sub-menu screen. When ScenarioListManager.GotoScenario is set, Start plays the menu's
 * in animation and opens the scenario list directly; otherwise it resets the scenario list state
 * and plays the menu sound. The first visit also starts the sub-menu tutorial. The scenario, item
 * and equipment windows are created from prefabs on first request, reused after that and destroyed
 * with this object. The remaining buttons open URLs looked up by key.
 */
using UnityEngine;



public class MenuListManager : MonoBehaviour 
{
    public TutorialMessageWindow m_sTutorialMsg;
    public AnimationController m_sMenuAnim;
    public AnimationController m_sScenarioWndAnim;

    public GameObject m_goScenarioPrefab;
	public GameObject m_goItemPrefab;
	public GameObject m_goEquipPrefab;

    // 以下、各管理スクリプト
    private ScenarioListManager m_sScenarioWindow;
	private ItemListManager m_sItemListWindow;
	private EquipDictionary m_sEquipListWindow;


	//	----------------------------------------

	// Use this for initialization
	void Start ()
	{
		if( ScenarioListManager.GotoScenario ) {
			m_sMenuAnim.SetOutAnimEnd();
			m_sMenuAnim.inAnimationStart = false;
			
			m_sMenuAnim.PlayInAnimation();
			OnScenarioList();
		}
		else{
			ScenarioListManager.Reset();
			// メインクエストボタンの音
			Sound_Manager.SE.PlaySE(ESEMenuKind.eBOOK_NEXT_1);
		}
		
		// Cleared on every start, so the direct jump applies to one entry only.
		ScenarioListManager.GotoScenario = false;

        if( !GameStateManager.Tutorial.IsClear(ETutorial.eSUB_MENU) )
        {
            // The tutorial is marked cleared on the server, and tutorial text 30 is split into
            // strings and shown in the message window.
            NetworkManager.TutorialClear(ETutorial.eSUB_MENU, null);

            string[] strList = TextManager.GetSplit(ETextType.tutorial, 30);

            m_sTutorialMsg.Init( strList );
        }
	}

    void OnDestroy()
    {
		// Destroys only the windows that were actually created.
		if( null != m_sItemListWindow )
		{
	        Destroy(m_sItemListWindow.gameObject);
		}
		if( null != m_sScenarioWindow )
		{
			Destroy(m_sScenarioWindow.gameObject);
		}
		if( null != m_sEquipListWindow )
		{
			Destroy(m_sEquipListWindow.gameObject);
		}
    }

	public void OnItemList()
	{
		if( null == m_sItemListWindow )
		{
			// Created once; later calls reuse the same window and only run Init again.
			GameObject copy = Instantiate(m_goItemPrefab) as GameObject;
			m_sItemListWindow = copy.GetComponent<ItemListManager>();
		}

		m_sItemListWindow.Init();
	}

	public void OnScenarioList()
	{
		if( null == m_sScenarioWindow )
		{
			// Created once; later calls reuse the same window and only run Init again.
			GameObject copy = Instantiate(m_goScenarioPrefab) as GameObject;
			m_sScenarioWindow = copy.GetComponent<ScenarioListManager>();
		}
		
		m_sScenarioWindow.Init();
	}

	public void OnEquipList()
	{
		if( null == m_sEquipListWindow )
		{
			// Created once; later calls reuse the same window and only run Init again.
			GameObject copy = Instantiate(m_goEquipPrefab) as GameObject;
			m_sEquipListWindow = copy.GetComponent<EquipDictionary>();
		}
		
		m_sEquipListWindow.Init();
	}

	/// <summary>
	/// ゲーム情報ボタン
	/// </summary>
	public void OnSelectRule()
	{
		// Opens the URL registered under the "rule" key.
		GameStateManager.OpenURL(GameStateManager.URL.Find("rule"));
	}

	/// <summary>
	/// お知らせボタン
	/// </summary>
	public void OnSelectNews()
	{
		GameStateManager.OpenURL(GameStateManager.URL.Find("news"));
	}

	/// <summary>
	/// 公式サイトボタン
	/// </summary>
	public void OnSelectOfficialSite()
	{
		GameStateManager.OpenURL(GameStateManager.URL.Find("official_site"));
	}

	/// <summary>
	/// ヘルプボタン
	/// </summary>
	public void OnSelectHelp()
	{
		GameStateManager.OpenURL(GameStateManager.URL.Find("help"));
	}

}
