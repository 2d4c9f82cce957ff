/*
 * Runs the equipment-clear result sequence. It shows the clear card, then any newly joined
 * characters if the bonus has them, then ends the scene. Start starts the card and preloads
 * portrait bundles. Update moves through EState. End picks the next scene.
 */
using UnityEngine;
using System.Collections.Generic;
using Network;

public class QuestResultEquipManager : MonoBehaviour {

	public QuestResultEquipCard m_sCard;
	public QuestResultChara m_sChara;

	public enum EState{
		eCLEAR,
		eCHARA,
		eEND,
	}
	EState m_eState = EState.eCLEAR;

	private bool m_bGetChara = false;
	void Start () {

		m_sCard.Init();
		LoadTexture();
	}
	
	void LoadTexture()
	{
		// New characters are shown only when the bonus exists, has a chara entry and reports at
		// least one new character.
		bool flag = QuestManager.Bonus != null && QuestManager.Bonus.chara != null && 0 < QuestManager.Bonus.GetNewCharacters().Count;
		if (flag)
		{
			List<ResponseGet.GetCharaInfo> chara = QuestManager.Bonus.GetNewCharacters();
			for (int i=0; i<chara.Count; i++)
			{
				string path = "chara_all/all_icon_chara"+ chara[i].cn.ToString("D4");
				// Only bundles that are not already loaded are requested.
				if (!AssetBundleManager.IsLoad(path))
				{
					AssetBundleManager.Load(path);
				}
			}
		}
	}

	void LoadCharaVO()
	{
		m_bGetChara = QuestManager.Bonus != null && QuestManager.Bonus.chara != null && 0 < QuestManager.Bonus.GetNewCharacters().Count;
		if (m_bGetChara)
		{
			List<ResponseGet.GetCharaInfo> chara = QuestManager.Bonus.GetNewCharacters();
			for (int i=0; i<chara.Count; i++)
			{
				Sound_Manager.VO.LoadAdvVo(chara[i].cn);
			}
		}
	}

	void ReceiveCharaList(EAction act)
	{
	}

	void Update () {
		switch(m_eState)
		{
		case EState.eCLEAR:
			if (m_sCard.IsFinish)
			{
				// The same new-character test as in LoadTexture is checked again when the card
				// finishes.
				bool flag = QuestManager.Bonus != null && QuestManager.Bonus.chara != null && 0 < QuestManager.Bonus.GetNewCharacters().Count;
				if (flag)
				{
					m_eState = EState.eCHARA;
					m_sChara.Init(QuestManager.Bonus.GetNewCharacters());
				}else{
					End();
				}
			}
			break;
		case EState.eCHARA:
			if (m_sChara.IsEnd)
			{
				End();
			}
			break;
		case EState.eEND:
			break;
		}

	}

	/// <summary>
	/// Releases the loaded adventure voices. It then asks which unlocks clearing this quest
	/// triggers. If any character or arrow correlations were unlocked, it goes to the correlation
	/// diagram; otherwise it returns to the previous scene.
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
		// eEND does nothing in Update, so End runs only once.
		m_eState = EState.eEND;
	}
}
