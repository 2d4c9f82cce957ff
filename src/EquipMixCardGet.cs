/*
 * Shows the result card after an equipment mix, evolution, awakening or creation, and for a mix
 * animates the experience gauge and level-up. Each Set method rebuilds the card through
 * CreateCard, turns on one of the four effect objects and hides the other three, then activates
 * the whole object. SetMix also stores the before and after items and draws the starting gauge and
 * level. MixLevelUp, run afterwards as a coroutine, reads those stored items and fills the gauge
 * frame by frame, raising the level label each time a threshold is crossed. OnTap sets a flag that
 * the coroutine checks each frame to jump to the final value.
 */
using UnityEngine;
using System.Collections;

public class EquipMixCardGet : MonoBehaviour {
  public Transform m_card;
  public GameObject m_mixEffect;
  public GameObject m_evolEffect;
  public GameObject m_ArousalEffect;
  public GameObject m_creatorEffect;
  /// <summary>
  /// Indexed by success level minus one. eMAX equals eLV3, so the array holds one object per level,
  /// three in all.
  /// </summary>
  public GameObject[] m_successObjects = new GameObject[ (int)ESuccess.eMAX ];
  public UISprite m_new;
  
  public Animation m_animLevelup;
  public UILabel m_beforeLv;
  public UILabel m_afterLv;
  public GameObject m_afterLvArrow;
  public UISprite m_gaugeExp;
  public UISprite m_lvLimitOverAdd;
  public UILabel m_lvLimitOverAddNum;
  
  private bool m_skip = false;
  /// <summary>
  /// Set only by SetMix and read by MixLevelUp, so the coroutine must not start before SetMix has
  /// run.
  /// </summary>
  private UserEquipItem m_beforeEquip = null;
  private UserEquipItem m_afterEquip = null;
  
  public enum ESuccess {
    eLV1 = 1, // 成功度1
    eLV2,   // 成功度2
    eLV3,   // 成功度3

    /// <summary>
    /// The values start at 1, so the last level doubles as the count that sizes m_successObjects.
    /// </summary>
    eMAX = eLV3,
  }

  //-----------------------------------------------------------

  // カードの作成
  public void CreateCard( UserEquipItem card ) {
    // Removes the card left by an earlier call. Destroy is deferred to the end of the frame, so
    // the old and new card briefly share m_card.
    foreach( Transform child in m_card ) {
      Destroy( child.gameObject );
    }

    string PathNormal = GameDefine.GetCardAssetPathNormal( card.m_masterData.family_cn );
    AssetBundleManager.Load( PathNormal );

    GameObject obj = Util.InstantiateInChildren( Resources.Load( "Graphics/00_card/card_prefabs/card_M" ), m_card );
    CardParam param = obj.GetComponent<CardParam>();
    param.Init( card.m_masterData, card.m_userData.level );
    UIWidget widget = m_card.GetComponent<UIWidget>();
    if( widget != null ) {
      // Offsets the card's depth by the container widget's depth so the card draws relative to
      // that widget.
      param.AddDepth( widget.depth );
    }
  }
  
  //-----------------------------------------------------------

  // 覚醒合成の表示
  public void SetEvolArousal( UserEquipItem afterEquip, bool isNew = false ) {
    CreateCard( afterEquip );

    m_evolEffect.gameObject.SetActive( false );
    m_ArousalEffect.gameObject.SetActive( true );
    m_mixEffect.gameObject.SetActive( false );
    m_creatorEffect.gameObject.SetActive( false );
    
    // isNew only toggles the NEW badge. SetCreator always hides it.
    m_new.gameObject.SetActive( isNew );

    gameObject.SetActive( true );
  }

  //-----------------------------------------------------------

  // 覚醒の表示
  public void SetEvol( UserEquipItem afterEquip, bool isNew = false ) {
    CreateCard( afterEquip );

    m_evolEffect.gameObject.SetActive( true );
    m_ArousalEffect.gameObject.SetActive( false );
    m_mixEffect.gameObject.SetActive( false );
    m_creatorEffect.gameObject.SetActive( false );
    
    m_new.gameObject.SetActive( isNew );
    
    gameObject.SetActive( true );
  }
  
  //-----------------------------------------------------------
  
  // 造形の表示
  public void SetCreator( UserEquipItem afterEquip )
  {
    CreateCard( afterEquip );

    m_creatorEffect.gameObject.SetActive( true );
    m_ArousalEffect.gameObject.SetActive( false );
    m_mixEffect.gameObject.SetActive( false );
    m_evolEffect.gameObject.SetActive( false );
    
    m_new.gameObject.SetActive( false );
    
    gameObject.SetActive( true );
  }

  //-----------------------------------------------------------
  
  // 強化の表示
  public void SetMix( Texture texCard, ESuccess eSuccess, UserEquipItem beforeEquip, UserEquipItem afterEquip ) {
    m_afterEquip = afterEquip;
    m_beforeEquip = beforeEquip;  
    CreateCard( afterEquip );

    m_evolEffect.gameObject.SetActive( false );
    m_ArousalEffect.gameObject.SetActive( false );
    m_creatorEffect.gameObject.SetActive( false );
    m_mixEffect.gameObject.SetActive( true );

    for( int i = 0; i < m_successObjects.Length; i++ ){
      // Only the object for the given success is shown. For example, eLV2 (2) activates index 1
      // and hides indices 0 and 2.
      m_successObjects[i].SetActive( i == (int)eSuccess - 1 );
    }
    
    float nextExp = afterEquip.GetExpNextBase( beforeEquip.m_userData.level );
    float baseExp = afterEquip.GetExpLevelBase( beforeEquip.m_userData.level );
    float currentExp = beforeEquip.m_userData.level_exp;
    if( nextExp == 0f ) {
      // A zero next threshold is drawn as a full gauge instead of using the ratio below.
      m_gaugeExp.fillAmount = 1f;
    }
    else {
      // Fill is the progress within the before level. For example, base 100, next 400 and current
      // 250 give 150 / 300 = 0.5.
      m_gaugeExp.fillAmount = ( currentExp - baseExp ) / ( nextExp - baseExp );
    }
    
    // The after-level label and arrow stay hidden until MixLevelUp crosses a level threshold.
    m_afterLvArrow.SetActive( false );
    m_afterLv.gameObject.SetActive( false );
    m_beforeLv.text = beforeEquip.m_userData.level.ToString();
    
    // Lv上限が上がった時のフレーム表示
    int levelOverMax = afterEquip.m_userData.level_break_count_max - beforeEquip.m_userData.level_break_count_max;
    // This is positive only when the mix raised level_break_count_max. For example, 2 before and 3
    // after shows the frame with 1.
    m_lvLimitOverAdd.gameObject.SetActive( levelOverMax > 0 );
    if( levelOverMax > 0 ) {
      m_lvLimitOverAddNum.text = levelOverMax.ToString();
    }
    
    gameObject.SetActive( true );
  }
  
  //-----------------------------------------------------------

  // レベルアップアニメーション
  public IEnumerator MixLevelUp() {
    // Level 絡みの事前準備
    int level = m_beforeEquip.m_userData.level;
    // Thresholds come from the after item's level table, read at the before level.
    float nextExp = m_afterEquip.GetExpNextBase( level );
    float baseExp = m_afterEquip.GetExpLevelBase( level );
    
    // ゲージ絡み
    float beforeExp = m_beforeEquip.m_userData.level_exp;
    float afterExp  = m_afterEquip.m_userData.level_exp;

    float gaugeExp = beforeExp;   // 現在表示中のゲージ値
    // This stays null when the item is already at max level. In that case the loop is skipped, no
    // charge sound plays, and the gauge-max sound at the end is skipped.
    GameObject gaugeSound = null; // ゲージ逓増時の音ハンドル

    // LVMAXだと考慮なしだとbaseよりnextの方が値が小さくなるので先に発生源をふさぐ
    if( nextExp <= 0f || nextExp == baseExp ) {
      // 何もしない
      gaugeExp = afterExp;
    }
    else {
      // ゲージ逓増
      gaugeSound = Sound_Manager.SE.PlaySE( ESEMenuKind.eGAUGE_CHARGE );
    }

    // The flag is cleared here so that a tap from before this coroutine started does not skip the
    // animation.
    m_skip = false;
    // ゲージ部分のアニメーション
    while( gaugeExp < afterExp ) {
      // Each frame the gauge advances by one thirtieth of the current level's span, capped at
      // afterExp. For example, base 100 and next 400 advance it by 10 per frame, about 30 frames
      // per level.
      gaugeExp = Mathf.Min( afterExp, gaugeExp + ( nextExp - baseExp ) / 30f );

      // スキップ入れる
      if( m_skip ) {
        // After a skip, the level branch below runs once with the final experience. The label then
        // jumps straight to the final level with a single level-up effect.
        gaugeExp = afterExp;
      }

      // baseはnextより小さい筈
      if( nextExp <= gaugeExp ) {
        // Looks up the level for the experience reached and reloads that level's thresholds, so
        // the fill ratio restarts within the new level. In the example above, reaching 400
        // switches to the next level's base and next.
        level = MasterData.Equip.FindEquipLevel( (int)gaugeExp );
        nextExp = m_afterEquip.GetExpNextBase( level );
        baseExp = m_afterEquip.GetExpLevelBase( level );
        m_afterLv.text = level.ToString();
        m_afterLv.gameObject.SetActive( true );
        
        m_afterLvArrow.SetActive( true );
        // LvのアニメーションをTap停止で出来るようしたので
        // ループしてアニメーション再生されない場合Stopしてる

        m_animLevelup.gameObject.SetActive( true );
        // Stopping first makes the animation restart from its beginning on every level-up, even if
        // it is still playing.
        m_animLevelup.Stop();
        Sound_Manager.SE.PlaySE( ESEMenuKind.eLEVEL_UP );
        m_animLevelup.Play();
      }
      
      // level max判定
      if( nextExp <= 0f || nextExp == baseExp ) {
        // At max level the gauge is forced to afterExp, with base 0 and next afterExp. The ratio
        // below then becomes 1 and the loop ends.
        gaugeExp = afterExp;
        nextExp = afterExp;
        baseExp = 0f;
      }

      m_gaugeExp.fillAmount = ( gaugeExp - baseExp ) / ( nextExp - baseExp );

      // One gauge step per frame.
      yield return 1;  
    } 

    // ゲージ音が鳴っていたら切る
    if( gaugeSound != null ) {
      // Destroying the looping charge sound's object stops it before the completion sound plays.
      Destroy( gaugeSound );
      Sound_Manager.SE.PlaySE( ESEMenuKind.eGAUGE_MAX );
    }

    // Keeps the final state on screen for one second before the coroutine finishes.
    yield return new WaitForSeconds( 1f );
  }
  
  public void OnTap() {
    // This only affects a running MixLevelUp, which clears the flag when it starts.
    m_skip = true;
  }
}
