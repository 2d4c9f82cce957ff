/*
 * A window listing ranking events. The list is built once from master data and leaves out entries
 * outside their view period. Open stores a callback. Choosing an entry passes that ranking's cn to
 * the callback and closes the window.
 */
using UnityEngine;
using Master;

public class RankingHistoryWindow : MonoBehaviour {

	public GameObject m_goListItemPrefab;
	public UIGrid m_sGrid;
	public UITweenReset m_sAnim;

	private bool m_bInit = false;
	private System.Action<int> m_sDelegate = null;

	public void Open(System.Action<int> del)
	{
		m_sDelegate = del;
		Init();
		gameObject.SetActive(true);
		m_sAnim.ResetTweenForward();
		Sound_Manager.SE.PlaySE(ESEMenuKind.eWINDOW_OPEN, false);
	}

	/// <summary>
	/// Builds the list only once. Later calls return at once, so the list does not refresh while
	/// the object exists.
	/// </summary>
	public void Init()
	{
		if (m_bInit)
		{
			return;
		}

		foreach(Master.RankingInfo master in MasterData.Ranking.list)
		{
			//公開前でないかのチェック
			if (!GameStateManager.CheckEnableDate(master.view_start_date, master.view_end_date, true))
			{
				continue;
			}

			GameObject obj = Util.InstantiateInChildren(m_goListItemPrefab, m_sGrid.transform);
			RankingHistorylistItem item = obj.GetComponent<RankingHistorylistItem>();
			item.Init(master);
			item.gameObject.SetActive(true);
			// Names each item by its open date string.
			item.name = master.open_date;
		}
		m_sGrid.Reposition();
		m_bInit = true;
	}

	public void OnSelect(RankingHistorylistItem item)
	{
		Sound_Manager.SE.PlaySE(ESEMenuKind.eSELECT, false);
		m_sAnim.ResetTweenReverse();
		m_sDelegate(item.Master.cn);
		// Closing waits 0.2 s so the reverse tween can play first.
		Invoke("OnClose",0.2f);
	}

	public void OnClose()
	{
		Sound_Manager.SE.PlaySE(ESEMenuKind.eWINDOW_CLOSE, false);
		gameObject.SetActive(false);
	}
}
