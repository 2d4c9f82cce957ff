/*
 * Plays the intro before a battle. Init fills the location, quest name and ability labels, hides
 * both ability objects and records whether the assist one should show later. Update then runs a
 * step machine each frame: wait, close the curtain in, play the start animation and sound, then
 * put BattleMain in its main state, start the game, show the ability objects and deactivate this
 * object. Init must run before the eSTART step finishes, since that step uses m_battleMain.
 */
using UnityEngine;
using Master;

public class BattleStartAnimation : MonoBehaviour {

	private enum EStep {
		eINIT,
		eCURTAIN,
		eSTART,
		eEND
		};
	public BattleCurtain	m_curtain;
	public Animation		m_startAnim;
	public float			m_wait = 0.0f;
	public float			m_waitSec;
	/// <summary>
	/// Seconds accumulated in eINIT; the curtain starts on the first frame after this exceeds
	/// m_startWaitSec, so equality still waits a frame.
	/// </summary>
	public float			m_startWait = 0.0f;
	public float			m_startWaitSec;

	private BattleMain		m_battleMain;
	public	GameObject[]	m_ability;
	EStep m_step = EStep.eINIT;
	/// <summary>
	/// Read in eSTART to decide whether m_ability[1] is shown.
	/// </summary>
	private bool			m_assistOn = false;
	private enum EBattleNameType{
		eLOCATION,//!< ロケーション名
		eNAME		//!< クエスト名
		}
	/// <summary>
	/// Indexed by EBattleNameType, so element 0 is the location and element 1 the quest name.
	/// </summary>
	public UILabel[]    m_battleName;//!< 名称
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		switch( m_step ){
		case EStep.eINIT:{
			if( m_startWait <= m_startWaitSec){
				m_startWait += Time.deltaTime;
			}else{
				m_curtain.InAnimation();

				m_step = EStep.eCURTAIN;
			}
			break;
		}
		case EStep.eCURTAIN:
			// Polled every frame until the curtain reports its in-animation finished.
			if(m_curtain.InEnd())
					{
		            m_startAnim.gameObject.SetActive(true);
		            m_startAnim.Play();
					Sound_Manager.SE.PlaySE(ESEBattleKind.eSTART, false);
					m_step = EStep.eSTART;
				}
			break;
		case EStep.eSTART:
		{
			if( m_startAnim.isPlaying == false){
		            m_battleMain.SetState(BattleMain.EState.eMAIN);
					m_battleMain.GameStart();
					m_ability[0].SetActive(true);
		            if (m_assistOn)
		            {
						m_ability[1].SetActive(true);
		            }
		            // Deactivating stops further Update calls, so eEND needs no case.
		            gameObject.SetActive( false );
					m_step = EStep.eEND;
			}
		}
		break;
		}
	}

	public void Init( int mapID, int type,int leaderId, int assistId )
	{
		m_battleMain = GameObject.Find ("BattleMain").GetComponent<BattleMain>();
		m_curtain.Init( mapID,type );

		//名称設定
		{
            BattleInfo battleInfo = QuestManager.Battle;
            if (battleInfo != null)
            {
                if (string.IsNullOrEmpty(battleInfo.area_name))
                {
                    // With no area name on the battle, the area found with 1,1 in the current
                    // world is used, or an empty label if none.
                    AreaInfo areainfo = MasterData.World.FindArea(1,1,QuestManager.WorldID);
                    if (areainfo != null)
                    {
                        m_battleName[(int)EBattleNameType.eLOCATION].text = areainfo.name;
                    }
                    else
                    {
                        m_battleName[(int)EBattleNameType.eLOCATION].text = "";	//area_nameが見つからない
                    }
                }
                else
                {
                    //場所
                    m_battleName[(int)EBattleNameType.eLOCATION].text = battleInfo.area_name;
                }
            }
            else
            {
                m_battleName[(int)EBattleNameType.eLOCATION].text = "";
            }
			m_battleName[(int)EBattleNameType.eNAME].text = (battleInfo != null) ? battleInfo.name : "";
		}

		//アビリティ表示設定
		{
			UILabel label = m_ability[0].GetComponentInChildren<UILabel>();
			Master.CharaInfo chara = MasterData.Chara.Find (leaderId);
			AbilityInfo  abilityInfo = MasterData.Ability.FindLeaderAbility(chara.ability);
			if (abilityInfo != null) {
				// Without a leader ability the label keeps its previous text.
				label.text = abilityInfo.name;
			} 

			bool assists = false;
			// The scan stops at the first friend-type player.
			foreach( BattlePlayer player in m_battleMain.m_playerArray )
			{
				if( player.m_param.m_charaType == BattleCharaParam.ECharaType.eFRIEND )
				{
					assists = true;
					break;
				}
			}

			if(assists &&  0 < assistId)
			{
				label = m_ability[1].GetComponentInChildren<UILabel>();
				Master.CharaInfo chara2 = MasterData.Chara.Find (assistId);
				abilityInfo = MasterData.Ability.FindLeaderAbility(chara2.ability);
				if (abilityInfo != null) {
					label.text = abilityInfo.name;
				} 
				m_assistOn = true;

			}

			// Both stay hidden until eSTART.
			m_ability[0].SetActive(false);
			m_ability[1].SetActive(false);
		}

	}
}
