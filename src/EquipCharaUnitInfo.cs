/*
 * Fills one character list item from owned and master data, or blanks it, and reports taps to the
 * character list with the stored ID.
 */
using UnityEngine;

public class EquipCharaUnitInfo : MonoBehaviour
{
	public UILabel m_sLV;
	public UILabel m_sName;
	public UILabel m_sHP;
	public UILabel m_sATK;
	public UILabel m_sDEF;
	public UILabel m_sCost;
	public UISprite m_sWeponType;
	public UISprite m_sCharaIcon;
	public GameObject m_goStateMask;
	public GameObject m_goLeader;
	public GameObject m_goUseNow;
	public GameObject m_goDontUse;
	public int m_iID = -1;
	
	public UIButton m_sButton;
	
	// Use this for initialization
	void Awake () 
	{
		// The click handler is bound by method name on the UIButton of this same object, so
		// renaming OnSelectUnit breaks the binding, and a UIButton must be present.
		UIButton script = this.gameObject.GetComponent<UIButton>();
		
		//指定したパーツが選ばれたとき呼ばれる関数を登録する
		script.onClick.Add(new EventDelegate(this, "OnSelectUnit"));
		
		//ボタンを取っておく
		m_sButton = this.gameObject.GetComponentInChildren<UIButton>();
	}
	
	public void Init( int id )
	{
		// IDs of zero or below mean an empty slot. An ID not found in the owned list leaves the
		// item untouched and m_iID at its previous value.
		if( 0 >= id ){
			InitEmpty();
			return;
		}
		
		CharaInfo info = GameStateManager.CharaList.Find(id);
		
		if( null != info ){
			m_iID = id;
			
			Master.CharaInfo unit = MasterData.Chara.Find(info.cn);
			
			m_sWeponType.gameObject.SetActive(true);
			m_sCharaIcon.gameObject.SetActive(true);
			m_sLV.gameObject.SetActive(true);
			
			// Only the name, level text and icon sprite are set here; HP, ATK, DEF and cost keep
			// whatever text they already have.
			m_sName.text = unit.name;
			m_sLV.text = info.level.ToString();
			
			// The number is zero-padded to four digits, so 12 gives a sprite name ending in 0012.
			m_sCharaIcon.spriteName = "home_iconB_chara" + info.cn.ToString("D4");
		}
	}
	
	private void InitEmpty()
	{
		m_sWeponType.gameObject.SetActive(false);
		m_sCharaIcon.gameObject.SetActive(false);
		m_sLV.gameObject.SetActive(false);
		
		m_sLV.text = "---";
		m_sName.text = "------";
		m_sHP.text = "------";
		m_sATK.text = "------";
		m_sDEF.text = "------";
		m_sCost.text = "---";
	}
	
	/// <summary>
	/// 押されたときの処理
	/// </summary>
	private void OnSelectUnit()
	{
		EquipCharaUnit manager = GameObject.FindObjectOfType<EquipCharaUnit>();
		
		// An item that was never filled sends -1.
		manager.SelectCharacter(this.m_iID);
	}
}
