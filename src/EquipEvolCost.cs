/*
 * Shows the alchemy-point cost of an evolution next to the amount the player holds, and sets up
 * the execute button to match. SetCost does the main work: it first re-reads the held amount from
 * the inventory through Init, then stores the cost, completeness flag and recipe type, and picks
 * the button sprite, the effect objects and the colour of the held label. UpdatePoss, AddCost and
 * the top-up popup's callback all go back through SetCost with the stored values, so the display
 * is rebuilt from current inventory after each change.
 */
using UnityEngine;

public class EquipEvolCost : MonoBehaviour {
 public UILabel m_cost;
 public UILabel m_poss;
 public UIButton m_btmExec;
 public GameObject m_effectExec;
 public GameObject m_effectArousalExec;
 private int m_costNum;
 private int m_possNum;
 private bool m_complete;
 private PopupAddRenkin m_renkinAddDiag;
 /// <summary>
 /// Recipe type from the last SetCost call, kept so later refreshes reuse the same button look.
 /// </summary>
 private ERecipeType m_type = ERecipeType.eNORMAL;

 // Use this for initialization
 private void Start() {
  Init();
  SetCost(0,false);
 }

 private void Init() {
  m_possNum = 0;
  var item = GameStateManager.Inventory.GetItem((int)EItem.eALCHEMY_POINT);
  if(item !=null) {
   m_possNum = item.count;
  }
  m_poss.text = m_possNum.ToString();
 }

 public void SetPossNum(int num) {
  m_possNum = num;
  m_poss.text = m_possNum.ToString();
 }

 /// <summary>
 /// When complete, a normal recipe gets sprite 01 and m_effectExec, and any other type gets sprite
 /// 02 and the arousal effect, which may be unassigned and so is null-checked. When not complete,
 /// the sprite still follows the type, but the button is disabled and both effects are off.
 /// </summary>
 public void SetCost(int cost,bool isComplete,ERecipeType type = ERecipeType.eNORMAL) {
  Init();
  m_costNum = cost;
  m_cost.text = m_costNum.ToString();
  m_complete = isComplete;
  m_type = type;
  if(m_complete) {
   m_btmExec.isEnabled = true;
   if(type == ERecipeType.eNORMAL) {
    m_btmExec.normalSprite = "btn_evol_go_01";
    m_effectExec.SetActive(true);
    if(null != m_effectArousalExec) {
     m_effectArousalExec.SetActive(false);
    }
   } else {
    m_btmExec.normalSprite = "btn_evol_go_02";
    m_effectExec.SetActive(false);
    if(null != m_effectArousalExec) {
     m_effectArousalExec.SetActive(true);
    }
   }
  } else {
   if(type == ERecipeType.eNORMAL) {
    m_btmExec.normalSprite = "btn_evol_go_01";
   } else {
    m_btmExec.normalSprite = "btn_evol_go_02";
   }
   m_btmExec.isEnabled = false;
   m_effectExec.SetActive(false);
   if(null != m_effectArousalExec) {
    m_effectArousalExec.SetActive(false);
   }
  }
  // The held label turns dark red when affordable and bright red when short, whatever the
  // completeness; for example, cost 300 with 200 held shows bright red.
  if(m_costNum <= m_possNum) {
   m_poss.color = new Color(53.0f / 255.0f,0,0);
  } else {
   m_poss.color = new Color(1.0f,0,0);
  }
 }

 public void UpdatePoss() {
  Init();
  SetCost(m_costNum,m_complete,m_type);
 }

 /// <summary>
 /// Adds to the running cost, so a cost of 100 followed by AddCost(50) shows 150.
 /// </summary>
 public void AddCost(int cost,bool isComplete) {
  SetCost(m_costNum + cost,isComplete,m_type);
 }

 public void OnDispRenkinAddDiag() {
  if(null == m_renkinAddDiag) {
   m_renkinAddDiag = PopupAddRenkin.Create();
  }
  // The popup is created once and reused. It is asked for the shortfall, so a cost of 300 with 120
  // held requests 180.
  m_renkinAddDiag.Init(m_costNum - m_possNum,OnRenkinAddFinish);
 }

 private void OnRenkinAddFinish() {
  Init();
  SetCost(m_costNum,m_complete,m_type);
 }

 /// <summary>
 /// The popup is created on demand, so it is destroyed together with this component.
 /// </summary>
 private void OnDestroy() {
  if(null != m_renkinAddDiag) {
   Destroy(m_renkinAddDiag.gameObject);
  }
  m_renkinAddDiag = null;
 }
}
