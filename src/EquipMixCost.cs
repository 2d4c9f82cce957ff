/*
 * Shows the cost of a mix against the player's alchemy points. It enables the execute button only
 * when the cost is positive, and colours the held amount bright red when it falls short. Held
 * points are reloaded from the inventory on Start, on OnEnable, in UpdatePoss and after the top-up
 * popup finishes, and each time the current cost is reapplied.
 */
using UnityEngine;

public class EquipMixCost : MonoBehaviour {
  public UILabel m_cost;
  public UILabel m_poss;
  
  public UIButton m_btmExec;
  public GameObject m_effectExec;

  private int m_costNum = 0;
  private int m_possNum = 0;

  //-----------------------------------------------------------------
  
  private PopupAddRenkin m_renkinAddDiag = null;
  
  //-----------------------------------------------------------------

  private void LoadPoss() {
    // Stays 0 when the inventory is not loaded, and in that case the label is left unchanged.
    m_possNum = 0;
    
    if( GameStateManager.Inventory == null || GameStateManager.Inventory.item == null ) {
      return;
    }

    InventoryItemInfo dust = GameStateManager.Inventory.GetItem( (int)EItem.eALCHEMY_POINT );
    if( dust != null ) {
      m_possNum = dust.count;
    }
    
    m_poss.text = m_possNum.ToString();
  }
  
  //-----------------------------------------------------------------
  
  public void Init() {
    LoadPoss();
    SetCost( 0 );
  }
  
  private void Start() {
    Init();
  }

  private void OnEnable() {
    Init();
  }
  
  //-----------------------------------------------------------------
  
  public void UpdatePoss() {
    LoadPoss();
    SetCost( m_costNum );
  }

  public void SetCost( int cost ) {
    m_costNum = cost;
    m_cost.text = m_costNum.ToString();  

    // 実行できない場合はボタンを押せないようにする
    // 催促ボタン押した後で戻ってきた時にリセットする形になってる
    if( m_costNum > 0 ) {
      // A cost of 0 or less disables execution and its effect.
      m_btmExec.isEnabled = true;
      m_effectExec.SetActive( true );
    }
    else {
      m_btmExec.isEnabled = false;
      m_effectExec.SetActive( false );
    }

    // 足りない場合は残レンキンの数を赤くして知らせる
    if( m_costNum <= m_possNum ) {
      // Dark red when the cost is affordable and full red when it exceeds the held amount. A cost
      // equal to the held amount counts as affordable.
      m_poss.color = new Vector4( 53.0f/255.0f,  0.0f,    0.0f, 1.0f );
    }
    else {
      m_poss.color = new Vector4(       1.0f,  0.0f,    0.0f, 1.0f );
    }
  }
  
  public void AddCost( int cost ) {
    SetCost( m_costNum + cost );  
  }
  
  
  //-----------------------------------------------------------------
  
  public void OnDispRenkinAddDiag() {
    if( null == m_renkinAddDiag ){
      // The popup is created on first use and reused. It receives the shortfall: for example, a
      // cost of 120 with 100 held passes 20.
      m_renkinAddDiag = PopupAddRenkin.Create();
    }

    // 強化での足りない錬金を描く場合
    m_renkinAddDiag.Init( m_costNum - m_possNum, OnRenkinAddFinish );
  }
  
  private void OnRenkinAddFinish() {
    LoadPoss();
    // Reloads the held amount after a top-up and recolours it against the unchanged cost.
    SetCost( m_costNum );
  }
  
  void OnDestroy() {
    if( null != m_renkinAddDiag ){
      // Destroys the popup together with this component.
      Destroy( m_renkinAddDiag.gameObject );
    }
    
    m_renkinAddDiag = null;
  }
}
