/*
 * A confirmation dialog that lists what a mix, evolution or creation will consume, with execute
 * and cancel buttons that report back through a Result callback. Each Init overload activates the
 * object, sets the two message labels, hides every pooled icon with Reset, fills the shared grid
 * with one kind of icon, and plays the open tween and sound. Icons are pooled per kind in three
 * lists: existing entries are reused, and new ones are created in the grid and appended after the
 * loop. Both buttons call the callback first, then play the close sound and reverse tween, and
 * OnClose deactivates the dialog 0.2 seconds later.
 */
using UnityEngine;
using System.Collections.Generic;

public class EquipMixConfirm : MonoBehaviour
{
  public GameObject	m_goMaterialIconPrefab;	// 吸収素材アイコンのインスタンス化用Prefab
  public GameObject	m_goArmorIconPrefab;	  // 装備品アイコンのインスタンス化用Prefab
  public GameObject	m_goCreatorIconPrefab;	// 造形アイコンのインスタンス化用Prefab
  public UITweenReset m_sAnim = null;
  public UIGrid		m_sUseListGrid;
  public UILabel		m_sMessage1;
  public UILabel		m_sMessage2;

  /// <summary>
  /// May be null, so both buttons check it before calling.
  /// </summary>
  private Result		m_sDelegate;
  private	List<MaterialIcon>	m_vgoMaterialList = new List<MaterialIcon>();
  private	List<EquipIcon>		m_vgoArmorList    = new List<EquipIcon>();
  private List<PlanIcon>    m_vgoCreatorList   = new List<PlanIcon>();
  
  
  // 初期化（コールバック有り）
  public void Init( string msg, string msg2, List<EquipEvolManager.EquipmentEvolNeed> needMaterialList, Result del = null )
  {
    gameObject.SetActive( true );
    m_sMessage1.text = msg;
    m_sMessage2.text = msg2;
    // In the material overload the second message is always shown.
    m_sMessage2.gameObject.SetActive( true );
    m_sDelegate = del;

    Reset();
    SetUseMaterial( needMaterialList );

    m_sAnim.ResetTweenForward();

    // 開く音
    Sound_Manager.SE.PlaySE( ESEMenuKind.eWINDOW_OPEN );
  }

  public void Init( List<UserEquipItem> itemList, bool isRarityOver, bool isLvOver, bool isLvOverMax,
                    bool isLimitBreak, bool isLimitBreakMax, Result del = null )
  {
    gameObject.SetActive(true);
    Reset();

    m_sMessage1.text = "以下の装備を使って合成しますか？";
    // Hidden until at least one warning is appended below.
    m_sMessage2.gameObject.SetActive( false );
    m_sMessage2.text = string.Empty;
    if( isRarityOver ) {
      // Text between [rrggbb] and [-] is NGUI colour markup. Warnings appear in red and notices in
      // green.
      m_sMessage2.text += "[ff6969]※レア度R以上の装備が含まれています。[-]";
      m_sMessage2.gameObject.SetActive( true );
    }
    if( isLvOver ) {
      // A line break is added only after an earlier warning, so the text never starts with an
      // empty line. For example, rarity plus level-over gives two lines.
      if( m_sMessage2.text != string.Empty ) {
        m_sMessage2.text += "\r\n";
      }
      // isLvOverMax is only read when isLvOver is set.
      if( isLvOverMax ) {
        m_sMessage2.text += "[00ff6b]※限界突破の上限に達しています。[-]";
      }
      else {
        m_sMessage2.text += "[ff6969]※限界突破が発生します。[-]";
      }
      m_sMessage2.gameObject.SetActive( true );
    }
    if( isLimitBreak ) {
      if( m_sMessage2.text != string.Empty ) {
        m_sMessage2.text += "\r\n";
      }
      if( isLimitBreakMax ) {
        m_sMessage2.text += "[00ff6b]※限界突破最大回数は上限に達しています。[-]";
      }
      else {
        m_sMessage2.text += "[00ff6b]※限界突破の最大回数がアップします。[-]";
      }
      m_sMessage2.gameObject.SetActive( true );
    }
    m_sDelegate = del;

    Reset();
    SetUseArmor( itemList );

    m_sAnim.ResetTweenForward();

    // 開く音
    Sound_Manager.SE.PlaySE( ESEMenuKind.eWINDOW_OPEN );
  }

	public void Init( PlanIcon plan, Result del = null )
	{
		gameObject.SetActive(true);
		Reset();
	
		m_sMessage1.text = "以下の設計図を使って造形しますか？";
		// Tells the player that creation changes only the look, while level and performance stay
		// with the original item.
		m_sMessage2.text = "[ff6969]選択した装備品は見た目が変わるだけで、\r\nLvや性能などは元の装備品が引き継がれます";
		m_sMessage2.gameObject.SetActive( true );
		m_sDelegate = del;
	
		Reset();
		// Wraps the single plan in an array so the list routine can be reused.
		SetUseCreator(new PlanIcon[]{ plan });
		
		m_sAnim.ResetTweenForward();
	
		// 開く音
		Sound_Manager.SE.PlaySE(ESEMenuKind.eWINDOW_OPEN);
	}

  private void Reset ()
  {
    // Hides all three kinds, so icons from a previous Init of another kind do not remain in the
    // grid.
    foreach( MaterialIcon goMat in m_vgoMaterialList )
      goMat.gameObject.SetActive(false);
    foreach( EquipIcon goArm in m_vgoArmorList )
      goArm.gameObject.SetActive(false);
    foreach( PlanIcon plan in m_vgoCreatorList )
      plan.gameObject.SetActive(false);
  }
  
  private void SetUseMaterial( List<EquipEvolManager.EquipmentEvolNeed> needMaterialList ) {
    int i = 0;
    List<MaterialIcon> addMaterialIcon = new List<MaterialIcon>();
    
    for( int m = 0; m < needMaterialList.Count; m++ ) {
      EquipEvolManager.EquipmentEvolNeed mat = needMaterialList[m];

      int requireCount = mat.needNum;
      int realCurrent = GameStateManager.Inventory.GetMaterialCount( mat.material.cn );
      // Clamping caps the held count at the required count.
      int current = Mathf.Clamp( realCurrent, 0, requireCount );
      
      // Only materials the player holds in full are listed. With 3 needed, 5 held clamps to 3 and
      // is shown, while 2 held stays hidden.
      if( requireCount <= current ) {
        MaterialIcon matIcon;
        if( m < m_vgoMaterialList.Count ) {
          matIcon = m_vgoMaterialList[i];
          i++;
        }
        else {
          GameObject goObj = Util.InstantiateInChildren( m_goMaterialIconPrefab, m_sUseListGrid.transform );
          matIcon = goObj.GetComponent<MaterialIcon>();
          // New icons are gathered and appended only after the loop, so the pool's Count stays
          // fixed while reuse or creation is decided.
          addMaterialIcon.Add( matIcon );
        }
        // The icon is given the required count, not the held count.
        matIcon.SetParam( mat.material, false, requireCount, false, false );
        matIcon.gameObject.SetActive( true );
      }
    }
    m_vgoMaterialList.AddRange( addMaterialIcon );
    
    // Re-lays out the grid's children after icons were shown, hidden or added.
    m_sUseListGrid.Reposition();
  }

  private void SetUseArmor( List<UserEquipItem> useEquipList ) {
    int i = 0;
    List<EquipIcon> list = new List<EquipIcon>();
    for( int j = 0; j < useEquipList.Count; j++ ) {
      UserEquipItem equip = useEquipList[j];
      
      EquipIcon newEquipIcon;
      // The first entries reuse pooled icons, and later ones are instantiated.
      if( j < m_vgoArmorList.Count ) {
        newEquipIcon = m_vgoArmorList[i];
        i++;
      }
      else {
        GameObject goObj = Util.InstantiateInChildren( m_goArmorIconPrefab, m_sUseListGrid.transform );
        newEquipIcon = goObj.GetComponent<EquipIcon>();
        list.Add( newEquipIcon );
      }
      // Each item is shown with display status eNONE.
      newEquipIcon.SetParam( equip, EquipIcon.EDispStatus.eNONE, false, false );
      newEquipIcon.gameObject.SetActive( true );
    }
    m_vgoArmorList.AddRange( list );

    m_sUseListGrid.Reposition();
  }

  // iconListは必要数が入っているはずなので
  // iconListのコストで判断する
  private void SetUseCreator( PlanIcon[] iconList ) {
    int i = 0;
    List<PlanIcon> list = new List<PlanIcon>();
    for( int j = 0; j < iconList.Length; j++ ) {
      PlanIcon plan = iconList[j];
      PlanIcon newPlanIcon;
      if( j < m_vgoCreatorList.Count ) {	
        newPlanIcon = m_vgoCreatorList[i];
        i++;
      }
      else {
        GameObject goObj = Util.InstantiateInChildren( m_goCreatorIconPrefab, m_sUseListGrid.transform );
        newPlanIcon = goObj.GetComponent<PlanIcon>();
        list.Add( newPlanIcon );
      }
      // 使用したリストではなくユーザーの所持数を表示することになったので、
      // パラメータは各分からずにascとして扱う
      newPlanIcon.SetParam( plan.Modifier.cn, false, 0, false, false, false );
      newPlanIcon.gameObject.SetActive( true );
    }
    m_vgoCreatorList.AddRange( list );

    m_sUseListGrid.Reposition();
  }	
  
  // 実行ボタン
  public void OnExecButton() {
    if( m_sDelegate != null ) {
      // The callback runs before the close animation, while the dialog is still active.
      m_sDelegate(EAction.ePROGRESS);
    }

    // 閉じる音
    Sound_Manager.SE.PlaySE( ESEMenuKind.eWINDOW_CLOSE );

    m_sAnim.ResetTweenReverse();
    // Hiding is delayed by name so the reverse tween can play first.
    Invoke( "OnClose", 0.2f );
  }

  // キャンセルボタン
  public void OnCancelButton() {
    if( m_sDelegate != null ) {
      m_sDelegate(EAction.eCANCEL);
    }

    // 閉じる音
    Sound_Manager.SE.PlaySE( ESEMenuKind.eWINDOW_CLOSE );

    m_sAnim.ResetTweenReverse();
    // Same closing sequence as the execute button.
    Invoke( "OnClose", 0.2f );
  }
  
  private void OnClose() {
    gameObject.SetActive( false );
  }

  // コールバック用デリゲート
  public delegate void Result( EAction act );
}
