using UnityEngine;

public class QuestEquipStart : MonoBehaviour 
{
	private enum EStep
	{
		eBLINGIN,
		eWAIT,
		eDISMISS,
		eFINISH
	}
	//タイトル
	public UILabel m_sTitle;
	//区間名
	public UILabel m_sName;
	//ドロップ装備カードの格納先
	public GameObject m_goCard;
    //クエスト開始時の暗幕
    public AnimationController m_sAnim;

	/// <summary>
	/// The steps run in order: in animation, wait for input, out animation, finished.
	/// </summary>
	private EStep m_eStep = EStep.eBLINGIN;
	public bool IsFinish
	{
		get
		{
			return m_eStep == EStep.eFINISH;
		}
	}

	//初期化
	public void Init()
	{
		Master.QuestList info = QuestManager.Info;
		if(null == info)
		{
			// Without a current quest the first quest row is shown.
			info = MasterData.Quest.Find(1);
		}
		//有効化
		gameObject.SetActive(true);

		m_sTitle.text = info.episode_name;
		m_sName.text = info.name;

		int itemID = MasterData.Equip.GetRelatedQuestItem( info.cn );
		// A card is built only for a positive item id; each Init first clears earlier cards under the same
		// parent.
		foreach( Transform child in m_goCard.transform )
		{
			Destroy( child.gameObject );
		}
		if( 0 < itemID )
		{
			//ドロップ装備品のカードを生成
			GameObject card = Util.InstantiateInChildren(Resources.Load(	"Graphics/00_card/card_prefabs/card_M"),m_goCard.transform);
			CardParam param = card.GetComponent<CardParam>();
			param.Init( MasterData.Equip.Find(itemID), 1);
		}

		m_sAnim.PlayInAnimation();
		m_eStep = EStep.eBLINGIN;
	}

	//入力でオブジェクト切り替え
	public void OnSelect()
	{
		// Input is ignored until the in animation has ended and Blingin moved the step to waiting.
		if(EStep.eWAIT == m_eStep )
		{
			m_sAnim.PlayOutAnimation();
			m_eStep = EStep.eDISMISS;
		}
	}
	//終了時
	private void Blingin()
	{
		m_eStep = EStep.eWAIT;
	}
	//終了時
	private void Dismiss()
	{
		m_eStep = EStep.eFINISH;
		// Hidden once the out animation ends, so IsFinish turns true on an inactive object.
		gameObject.SetActive(false);
	}
}
