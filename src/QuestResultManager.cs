/*
 * Runs the quest result sequence: the clear title, then the newly joined characters (if any), then
 * the story bookmark book, then a scene change. Start reads the new-character list once and starts
 * the voice download and portrait loads. Update advances EState when each panel reports IsEnd.
 */
using UnityEngine;
using System.Collections.Generic;
using Network;

public class QuestResultManager : MonoBehaviour {

	public QuestResultTitle m_sTitle;
	public QuestResultChara m_sChara;
	public QuestResultBook m_sBook;

	public enum EState{
		eCLEAR,
		eCHARA,
		eBOOK,
		eEND,
	}
	EState m_eState = EState.eCLEAR;

	private bool m_bGetChara = false;
	/// <summary>
	/// Created only when there are new characters. It stays null otherwise, and Update treats null
	/// as nothing to wait for.
	/// </summary>
	private AssetDownloader_Data m_sVOLoader = null;
	private List<ResponseGet.GetCharaInfo> m_vGetCharaList = null;
	void Start () {
		m_bGetChara = QuestManager.Bonus != null && QuestManager.Bonus.chara != null && 0 < QuestManager.Bonus.GetNewCharacters().Count;
		if (m_bGetChara)
		{
			m_vGetCharaList = QuestManager.Bonus.GetNewCharacters();
		}
		m_sTitle.Init();
		if (m_bGetChara)
		{
			LoadVO();
			LoadTexture();
		}
	}

	/// <summary>
	/// Builds the adventure and menu voice file paths for each new character. For cn 12 these are
	/// "sound/VO_ADV_0012.dat" and "sound/VO_MENU_0012.dat". It skips repeated paths, then
	/// downloads them in a coroutine on a component added here.
	/// </summary>
	void LoadVO()
	{
		List<string> vo = new List<string>();
		// 追加したキャラ分の音声アセットリストを生成
		for (int i = 0; i < m_vGetCharaList.Count; i++)
		{
			string advPath  = "sound/VO_ADV_"  + m_vGetCharaList[i].cn.ToString("D4") + ".dat";
			string menuPath = "sound/VO_MENU_" + m_vGetCharaList[i].cn.ToString("D4") + ".dat";
			
			// 既にパスが登録されていないかチェック
			if (!vo.Contains(advPath))
			{
				vo.Add(advPath);
			}
			if (!vo.Contains(menuPath))
			{
				vo.Add(menuPath);
			}
		}

		m_sVOLoader = gameObject.AddComponent<AssetDownloader_Data>();
		StartCoroutine(m_sVOLoader.Download(vo.ToArray()));
	}
	
	void LoadTexture()
	{
		for (int i=0; i<m_vGetCharaList.Count; i++)
		{
			string path = "chara_all/all_icon_chara" + m_vGetCharaList[i].cn.ToString("D4");
			if (!AssetBundleManager.IsLoad(path))
			{
				AssetBundleManager.Load(path);
			}
		}
	}

	void Update () {
		switch(m_eState)
		{
		case EState.eCLEAR:
			if (m_sTitle.IsEnd)
			{
				if (m_bGetChara)
				{
					// The character panel needs the joining voices, so it waits here until the
					// voice download has ended.
					if ((null != m_sVOLoader && !m_sVOLoader.IsEnd))
					{
						break;
					}
					m_eState = EState.eCHARA;
					m_sChara.Init(m_vGetCharaList);
				}else{
					// With no new characters, the sequence goes straight from the title to the
					// book.
					m_eState = EState.eBOOK;
					m_sBook.Init();
				}
			}
			break;
		case EState.eCHARA:
			if (m_sChara.IsEnd)
			{
				m_eState = EState.eBOOK;
				m_sBook.Init();
			}
			break;
		case EState.eBOOK:
			if (m_sBook.IsEnd)
			{
				End();
			}
			break;
		case EState.eEND:
			break;
		}

	}

	/// <summary>
	/// Releases adventure voices, then works out which unlocks clearing this quest triggers. If any
	/// character or arrow correlations were unlocked, it opens the correlation diagram; otherwise
	/// it returns to the previous scene.
	/// </summary>
	void End()
	{
		Sound_Manager.VO.ReleaseAdvVo();

		List<int> unlocKLIdList = UnlockManager.FindUnlockIdByQuestClear(QuestManager.Info.cn);
		QuestManager.UnlockCorrelationChara = UnlockManager.FindUnlockCorrelationChara(unlocKLIdList);
		QuestManager.UnlockCorrelationArrow = UnlockManager.FindUnlockCorrelationArrow(unlocKLIdList);

		if (QuestManager.UnlockCorrelationChara.Count > 0 ||
		    QuestManager.UnlockCorrelationArrow.Count > 0)
		{
			SceneChanger.Request(ESceneID.eCORRELATIONDIAGRAM);
		}
		else
		{
			QuestManager.SceneChangeToPrev();
		}
		m_eState = EState.eEND;
	}
}
