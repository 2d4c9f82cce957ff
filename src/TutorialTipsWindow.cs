using UnityEngine;

/// <summary>
/// バトルのチュートリアルTips: the pictures of one tip (BattleMain.ETutorial), one a tap. The
/// pictures are the tutorial bundles BattleDownload loads for the tutorial battles, numbered after
/// the tip ("tutorial_007_01" is the second page of eHP; eELEMENT's is "tutorial_020_00"). The
/// battle stands still (eTUTORIAL_WAIT, time stopped) while the window is open.
/// </summary>
public class TutorialTipsWindow : MonoBehaviour
{
	private static readonly string[][] scTexture = new string[][]
	{
		new string[] { "tutorial_000" },											// eWIN_LOSE
		new string[] { "tutorial_001_00", "tutorial_001_01" },						// eCURSOR
		new string[] { "tutorial_002" },											// eLINE
		new string[] { "tutorial_003" },											// eSKILLGAUGE
		new string[] { "tutorial_004" },											// eFLICK
		new string[] { "tutorial_005" },											// eSKILL
		new string[] { "tutorial_006" },											// eSTAN
		new string[] { "tutorial_007_00", "tutorial_007_01" },						// eHP
		new string[] { "tutorial_008_00", "tutorial_008_01", "tutorial_008_02" },	// eSTATUS
		new string[] { "tutorial_020_00" },											// eELEMENT
	};

	public BattleMain m_battleMain;
	public GameObject m_root;
	public UITexture m_texture;		// 説明画像
	public UILabel m_page;			// ページ数

	private string[] m_pages;
	private int m_index;
	private BattleMain.EState m_prevState;
	private bool m_bOpen;

	public bool IsOpen()
	{
		return m_bOpen;
	}

	public void DispTutorial(int tutorial)
	{
		if (tutorial < 0 || tutorial >= scTexture.Length) {
			return;
		}
		if (m_battleMain == null) {
			m_battleMain = FindObjectOfType<BattleMain>();
		}
		m_pages = scTexture[tutorial];
		m_index = 0;
		if (!m_bOpen) {
			m_prevState = m_battleMain.m_state;
			m_battleMain.SetState(BattleMain.EState.eTUTORIAL_WAIT);
			Time.timeScale = 0.0f;
			m_bOpen = true;
		}
		m_root.SetActive(true);
		Disp();
		Sound_Manager.SE.PlaySE(ESEMenuKind.eWINDOW_OPEN);
	}

	// タップで次のページ、最後のページなら閉じる
	public void OnClick()
	{
		if (!m_bOpen) {
			return;
		}
		m_index++;
		if (m_index < m_pages.Length) {
			Disp();
			Sound_Manager.SE.PlaySE(ESEMenuKind.eSELECT);
			return;
		}
		m_root.SetActive(false);
		m_bOpen = false;
		Time.timeScale = m_battleMain.IsSkip() ? 2.0f : 1.0f;
		m_battleMain.SetState(m_prevState);
		Sound_Manager.SE.PlaySE(ESEMenuKind.eWINDOW_CLOSE);
	}

	private void Disp()
	{
		string path = "tutorial/" + m_pages[m_index];
		m_texture.mainTexture = AssetBundleManager.IsLoad(path) ? AssetBundleManager.Get(path)[0] as Texture : null;
		if (m_page) {
			m_page.text = (m_index + 1) + "/" + m_pages.Length;
		}
	}
}
