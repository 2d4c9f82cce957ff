/*
 * A quest-clear card for the cleared quest (or quest 1 when none is set). It shows the episode and
 * quest names and, if the quest has a related equipment item, that item's card art. After the
 * in-animation, Blingin lets a tap play the out-animation. The card then reports IsFinish.
 */
using UnityEngine;
using Master;

public class QuestResultEquipCard : MonoBehaviour {
	public UILabel m_sTitle;
	public UILabel m_sName;
	public UITexture m_sCard;
	public AnimationController m_sAnim;

	private enum EStep{
		eBLINGIN,
		eWAIT,
		eDISMISS,
		eFINISH,
	}
	
	EStep m_eStep = EStep.eBLINGIN;

	public bool IsFinish{get{return m_eStep == EStep.eFINISH;}}

	public void Init()
	{
		Master.QuestList quest = QuestManager.Info;
		if (quest == null)
		{
			// Falls back to quest 1 when there is no cleared-quest info.
			quest = MasterData.Quest.Find(1);
		}
		gameObject.SetActive(true);
		m_sTitle.text = quest.episode_name;
		m_sName.text = quest.name;
		
		
		int equipid = MasterData.Equip.GetRelatedQuestItem(quest.cn);
		// Card art loads only for a positive equipment id. The id is padded to 5 digits, so 42
		// becomes "card_00042".
		if (0 < equipid)
		{
			AttachAssetBundleTexture.Set(m_sCard, "card/m_size/card_"+ equipid.ToString("D5"), null);
		}
		m_sAnim.PlayInAnimation();
		m_eStep = EStep.eBLINGIN;
		Sound_Manager.SE.PlaySE(ESEMenuKind.eQUEST_CLEAR, false);
	}

	void Update () {
		switch(m_eStep)
		{
		case EStep.eBLINGIN:
			break;
		case EStep.eWAIT:
			if (Util.IsTapScreen())
			{
				m_sAnim.PlayOutAnimation();
				// Finishes at once when tapped, without waiting for the out-animation to end.
				m_eStep = EStep.eFINISH;
			}
			break;
		case EStep.eDISMISS:
			break;
		case EStep.eFINISH:
			break;
		}
	}

	void Blingin()
	{
		m_eStep = EStep.eWAIT;
	}

	void Dismiss()
	{
		m_eStep = EStep.eFINISH;
	}

	public void PlayWriteSE()
	{
		Sound_Manager.SE.PlaySE(ESEMenuKind.eBOOK_CLEAR, false);
	}
}
