/*
 * Plays the detail screen shown after a mix changes an item's level or limit break, with a card,
 * level and cap changes, limit-break counts, and attack, defence and HP. StartDetail is a
 * coroutine that fills every label through SetParam and plays the in animation. It then plays the
 * limit-break and level-up animations when each applies, waits for OnTap, and plays the out
 * animation. It ends at once when neither level nor level_break changed. The card itself is built
 * separately through SetTexture or CreateCard.
 */
using System.Collections;
using UnityEngine;

public class EquipMixLevelUp : MonoBehaviour {
  [System.Serializable]
  public class Status {
    public UILabel m_now;
    public UILabel m_add;
    public GameObject m_addObj;
    public GameObject m_root;
    
    public void SetParam( int after, int before ) {
      // The row is hidden when both values are 0. For example, 120 after and 100 before shows 120
      // and 20 with the increase marker, while equal values show the row without the marker.
      m_root.SetActive( after != 0 || before != 0 );
      if( m_root.activeSelf ) {
        m_now.text = after.ToString();	
        m_add.text = ( after - before ).ToString();
        m_addObj.SetActive( after != before );
      }
    }
  }

  public AnimationController m_animationCtrl;
  public UIWidget m_card;
  public Animation m_lvUp;
  public Animation m_lvOver;

  public UISprite m_tauchScreen;

  public UILabel m_lvNow;       // LV　(変更後)
  public UILabel m_lvAdd;       // 増えたLV数
  public GameObject m_lvAddObj; // UI制御用
  public UILabel m_maxLvNow;    // 装備上限　(変更後)
  public UILabel m_maxLvAdd;    // 増えた上限LV数
  public GameObject m_maxLvAddObj;    // UI制御用

  public UILabel m_lvOverBefore;      // 限界突破
  public UILabel m_lvOverAfter;       // 限界突破
  public UILabel m_lvOverLimitBefore; // 限界突破上限
  public UILabel m_lvOverLimitAfter;  // 限界突破上限
  public GameObject m_lvOverObj;      // UI制御用

  public Status m_atk;
  public Status m_def;
  public Status m_hp;

  private bool m_onTap = false;

  private void SetParam( UserEquipItem beforeEquip, UserEquipItem afterEquip ){
    // Lvは素の時０なので、限界突破表示へ行くまで足す必要がない
    Master.LevelInfo beforeLvInfo = beforeEquip.GetLevelInfo( 0 );
    // Both items are read through GetLevelInfo(0), so stats and levels compare at the same
    // argument.
    Master.LevelInfo afterLvInfo = afterEquip.GetLevelInfo( 0 );

    m_lvNow.text = afterLvInfo.level.ToString();
    m_lvAdd.text = ( afterLvInfo.level - beforeLvInfo.level ).ToString();
    
    m_maxLvNow.text = afterEquip.m_userData.level_cap.ToString();
    m_maxLvAdd.text = ( afterEquip.m_userData.level_cap - beforeEquip.m_userData.level_cap ).ToString();
    // The cap increase marker appears only when level_cap changed.
    m_maxLvAddObj.SetActive( afterEquip.m_userData.level_cap != beforeEquip.m_userData.level_cap );

    // The limit-break panel appears when either the current count or its maximum changed.
    if( afterEquip.m_userData.level_break != beforeEquip.m_userData.level_break ||
        beforeEquip.m_userData.level_break_count_max != afterEquip.m_userData.level_break_count_max ) {
      m_lvOverObj.SetActive( true );
      m_lvOverBefore.text = beforeEquip.m_userData.level_break.ToString();
      m_lvOverAfter.text  = afterEquip.m_userData.level_break.ToString();
      m_lvOverLimitBefore.text = beforeEquip.m_userData.level_break_count_max.ToString();
      m_lvOverLimitAfter.text  = afterEquip.m_userData.level_break_count_max.ToString();
      UITweener tween = m_lvOverLimitAfter.GetComponent<UITweener>();
      if( tween != null ) {
        // The tween on the new maximum only runs when the maximum changed.
        tween.enabled = beforeEquip.m_userData.level_break_count_max != afterEquip.m_userData.level_break_count_max;
      }
    }
    else {
      m_lvOverObj.SetActive( false );
    }
    
    m_atk.SetParam( afterLvInfo.atk, beforeLvInfo.atk );
    m_def.SetParam( afterLvInfo.def, beforeLvInfo.def );
    m_hp.SetParam( afterLvInfo.hp, beforeLvInfo.hp );

    // Both animations stay hidden until StartDetail decides which to play.
    m_lvUp.gameObject.SetActive( false );
    m_lvOver.gameObject.SetActive( false );
  }

  public void CreateCard( UserEquipItem card ) {
    // Clears the previous card. Destroy is deferred to the end of the frame.
    foreach( Transform child in m_card.transform ) {
      Destroy( child.gameObject );
    }

    string PathNormal = GameDefine.GetCardAssetPathNormal( card.m_masterData.family_cn );
    AssetBundleManager.Load( PathNormal );

    GameObject obj = Util.InstantiateInChildren( Resources.Load( "Graphics/00_card/card_prefabs/card_M" ), m_card.transform );
    CardParam param = obj.GetComponent<CardParam>();
    param.Init( card.m_masterData, card.m_userData.level );
    UIWidget widget = m_card.transform.GetComponent<UIWidget>();
    if( widget != null ) {
      // Offsets the card's depth by the container widget's depth.
      param.AddDepth( widget.depth );
    }
  }

  public void SetTexture( UserEquipItem afterEquip ) {
    CreateCard( afterEquip);
  }

  public IEnumerator StartDetail( UserEquipItem beforeEquip, UserEquipItem afterEquip ) {
    // Nothing to show when neither level nor level_break changed.
    if( beforeEquip.m_userData.level == afterEquip.m_userData.level &&
        beforeEquip.m_userData.level_break == afterEquip.m_userData.level_break ) {
      yield break;
    }

    SetParam( beforeEquip, afterEquip );
    
    m_animationCtrl.gameObject.SetActive( true );
    m_animationCtrl.PlayInAnimation();
    // Waits until the in animation has finished.
    yield return StartCoroutine(GameStateManager.CheckAnimationEnd(m_animationCtrl, null));

    if( beforeEquip.m_userData.level_break < afterEquip.m_userData.level_break ) {
      m_lvOver.gameObject.SetActive( true );
      m_lvOver.Play();
      // Adds half a second after the limit-break clip before continuing.
      yield return new WaitForSeconds( m_lvOver.clip.length + 0.5f );
    }

    if( beforeEquip.m_userData.level < afterEquip.m_userData.level ) {
      // Hides the limit-break animation so only the level-up one is visible.
      m_lvOver.gameObject.SetActive( false );
      m_lvUp.gameObject.SetActive( true );
      m_lvUp.Play();
      yield return new WaitForSeconds( m_lvUp.clip.length );
    }

    m_tauchScreen.gameObject.SetActive( true );
    // Cleared right before waiting, so taps from earlier in the sequence do not dismiss the
    // screen.
    m_onTap = false;
    while( !m_onTap ) {
      yield return 1;
    }
    
    m_tauchScreen.gameObject.SetActive( false );
    
    m_animationCtrl.gameObject.SetActive( true );
    m_animationCtrl.PlayOutAnimation();
    // The coroutine ends only after the out animation finishes.
    yield return StartCoroutine(GameStateManager.CheckAnimationEnd(m_animationCtrl, null));
  }

  public void OnTap() {
    // Only ends the wait in StartDetail once the touch screen is shown.
    m_onTap = true;
  }
}
