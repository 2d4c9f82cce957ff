/*
 * Drives the present screen. On start it requests the present list from the server, and it
 * rebuilds the rows each time an open request answers. UpdateList is the single callback for the
 * initial fetch, single opens and bulk opens. It first plays the card and item get effects, after
 * any server popups, and then reconciles the row objects with the new present list through
 * CreateList. CreateList also moves the stored last-read ID forward to the newest present, which
 * PresentListItem reads to decide its new badges. Rows reach OnReceive by searching the scene for
 * this manager.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// プレゼント画面管理.
/// </summary>
public class PresentManager : MonoBehaviour {
    
    /// <summary>
    /// チュートリアル用メッセージコンポーネント.
    /// </summary>
    public TutorialMessageWindow m_sTutorialMsg;
    
    /// <summary>
    /// リストアイテムのプレハブ.
    /// </summary>
    public GameObject m_goListItemPrefab;

    /// <summary>
    /// リストのアニメーションコントローラー.
    /// </summary>
    public AnimationController m_sListAnimController;

    /// <summary>
    /// 保管数ラベル(x/250).
    /// </summary>
    public UILabel m_sPresentLimit;

    /// <summary>
    /// Present empty message.
    /// </summary>
    public UILabel m_sListEmptyText;

    /// <summary>
    /// ギャチャ演出管理コンポーネント.
    /// </summary>
    public GachaEffectManager m_gacha;

    /// <summary>
    /// UserParamUI.
    /// </summary>
    public UserParamUI m_userParam;

    /// <summary>
    /// ローカルプレゼント情報.
    /// </summary>
    private PresentInfoList m_sPresentList;


    /// <summary>
    /// プレゼントリストアイテムリスト.
    /// </summary>
    private List< PresentListItem > m_vListItem = new List< PresentListItem >();
    
    
    /// <summary>
    /// Use this for initialization
    /// </summary>
    private void Start() {
        NetworkManager.GetPresentList( 0, 200, 
                                      (result) => {
            if( result == EAction.ePROGRESS ){

                // Unity's overloaded equality makes a destroyed component compare equal to null,
                // so this skips the list work when the screen was torn down before the response
                // came back.
                if( this != null ){
                    // リストのアニメーションさせる
                    m_sListAnimController.PlayInAnimation();
                    // Passes the ePROGRESS result that was already checked, so UpdateList goes
                    // straight on to the effects and the list rebuild.
                    UpdateList( result );
                }

                // チュートリアルメッセージ表示
                if( !GameStateManager.Tutorial.IsClear(ETutorial.eSUB_PRESENT) ){
                    // On the first visit, the present tutorial step is marked cleared on the
                    // server and the split tutorial text is shown in the message window.
                    NetworkManager.TutorialClear( ETutorial.eSUB_PRESENT, null );
                    string[] text_split = TextManager.GetSplit(ETextType.tutorial, 29);
                    m_sTutorialMsg.Init(text_split, null);
                }
            }
        });
    }
    
    
    /// <summary>
    /// リストを生成します.
    /// </summary>
    private void CreateList() {
        
        // UIGridコンポーネント取得
        UIGrid uigrid = base.gameObject.GetComponentInChildren<UIGrid>();
        Debug.LogAssert( null != uigrid, "uigridがない" );
        
        Transform listroot = uigrid.transform;
        
        // リストがある場合だけ
        if( m_sPresentList != null ){
            
            // サーバの情報
            List<PresentInfo> presentList = m_sPresentList.list;
            
            //減っているかどうか？
            int serverCount = presentList.Count;
            // Reconciles rows with server data by index: positions present in both are
            // re-initialized, extra server entries get new rows, and extra rows are destroyed.
            // Example with 5 rows and 3 presents: i=0..2 re-init rows 0..2; i=3 removes row 3 and
            // removeindex becomes 1; i=4 reads row 4-1=3, which is the old row 4 after the shift,
            // and removes it, leaving 3 rows.
            int currentCount = m_vListItem.Count;
            int maxCount = Mathf.Max( serverCount, currentCount );
            int removeindex = 0;
            for( int i = 0; i < maxCount; ++i ){
                
                // ないアイテムがある場合は追加する
                if( i >= currentCount && i < serverCount ){
                    // Each new row is initialized with its present, then parented under the grid
                    // and reset to unit scale, because assigning transform.parent keeps the world
                    // scale.
                    GameObject listItem = Instantiate( m_goListItemPrefab ) as GameObject;
                    listItem.SetActive(true);
                    PresentListItem ui = listItem.GetComponent< PresentListItem >();
                    ui.Init( presentList[i] );
                    listItem.transform.parent = listroot;
                    listItem.transform.localScale = Vector3.one;
                    m_vListItem.Add( ui );
                }
                // 更新
                else if ( i < currentCount
                         && i < serverCount ){
                    // removeindex is still 0 in this branch, because removals only happen at
                    // indices at or past serverCount, after every update has run.
                    if( i - removeindex < m_vListItem.Count ){
                        m_vListItem[i-removeindex].Init( presentList[i] );
                    }
                }
                // 減っている場合
                else if ( i < currentCount
                         && i >= serverCount ){
                    if( i - removeindex < m_vListItem.Count ){
                        PresentListItem last = m_vListItem[i-removeindex];
                        m_vListItem.Remove( last );
                        Destroy( last.gameObject );
                        removeindex++;
                    }
                }
            }
            
            // 並びを更新
            uigrid.Reposition();
            
            // スクロール位置を初期化
            UIScrollView scroll = base.gameObject.GetComponentInChildren<UIScrollView>();
            // The scroll view is reset after the grid repositions, so the view starts from the
            // rebuilt layout.
            scroll.ResetPosition();

            // 保管数ラベルを更新
            m_sPresentLimit.text = m_vListItem.Count + "/" + m_sPresentList.limit;
            
            
            // REad position.
            if (0 < presentList.Count) {
                // Stores the highest present ID as last read. Rows were initialized above against
                // the previous value, so their new badges show in this view and clear on the next
                // rebuild. SetLastReadID ignores IDs that are not above the stored one.
                PresentListItem.SetLastReadID(
                    (int)presentList.Select(x => x.id).Max() );
            }
        }
        // Read 0
        else {
            // With no list, 0 is stored so the key exists. IsNew returns false while the key is
            // missing; once it is stored, any present ID above 0 counts as new.
            PresentListItem.SetLastReadID( 0 );
		}
        
        
		// Empty message.
        m_sListEmptyText.gameObject.SetActive( 0 >= m_vListItem.Count );
    }
    
    
    /// <summary>
    /// データを更新します.
    /// </summary>
    /// <param name="action">Action.</param>
    private void UpdateList( EAction action ) {
		
        // リクエスト失敗
        if (action != EAction.ePROGRESS ) {
            // A failed request leaves the current list untouched and plays no effects.
            return;
        }

        // Server popups for the present-get timing are shown first, and the card and item effect
        // starts only from their completion callback. Without popups it starts at once.
        if( GameStateManager.ResData.popup != null ){
            PopupManager.CreateByList( GameStateManager.ResData.popup, ETiming.ePRESENT_GET, () =>{
                PlayCardGet( GameStateManager.ResData.get ); 
            });
        }else{
            PlayCardGet( GameStateManager.ResData.get );
        }
        
		
		// プレゼントデータを再作成
		if( GameStateManager.ResData.present != null ){
			// The list is rebuilt only when the response carries present data, and the user
			// parameter display is refreshed along with it.
			m_sPresentList = GameStateManager.ResData.present;
			CreateList();
            m_userParam.UpdateInfo();
		}
    }
    
    public void PlayCardGet( ResponseGet get ){
        // With no get data nothing was granted, so no coroutine is started.
        if( get != null ){
            StartCoroutine( AnimationCardGet( get ) );
        }
    }
    
    /// <summary>
    /// ガチャ演出を行う
    /// </summary>
    public IEnumerator AnimationCardGet( ResponseGet get ){

        #region カード演出
        // カードを獲得しているか
        if( (null != get.equip && 0 < get.equip.Count) ||
            (null != get.modifier && 0 < get.modifier.Count) ) {

            // The gacha effect object is shown only while its effect plays. Set receives the equip
            // and modifier lists, and the loop then yields one frame at a time until IsEnd reports
            // completion.
            m_gacha.gameObject.SetActive( true );
            m_gacha.Set( get.equip, get.modifier, null, null, null );
            m_gacha.PlayStart( false, false );

            // 演出終了まで待つ
            while( !m_gacha.IsEnd() ){
                yield return 1;
            }
            
            m_gacha.gameObject.SetActive( false );
        }
        #endregion

        #region アイテム演出
		// アイテムを獲得しているか
		if( null != get.item ) {
			
            // アイテムがあるので、アイテムの説明をする
            // ポップアップ終了を監視
            bool isPopup = true;

            // ポップアップメッセージ一覧を取得する
            List<string> popupMessage = UnlockManager.FindUnlockMessagesByGetItemList(get.item, ref m_gacha.m_ignoreUnlock);
            
            // ポップアップ作成
            PopupManager.CreateByList( popupMessage.ToArray(), () =>{
                // The close callback clears the flag that the loop below polls each frame, so the
                // coroutine ends only after the player dismisses the item popups.
                isPopup = false;
            }, null );
                
            // ポップアップ待ち
            while( isPopup ){
                yield return 1;
            }
		}
        #endregion
    }
    
    
    /// <summary>
    /// 全受信.
    /// </summary>
    public void OnAllReceive() {
        // A bulk open is sent only when at least one row exists, and its response goes through
        // UpdateList just like a single open.
        if( 0 < m_vListItem.Count ){
            NetworkManager.PresentOpenMulti( 200, null, UpdateList );
        }
    }

    /// <summary>
    /// 全受信ボタン (アビリティは除く)
    /// </summary>
    public void OnAllReceiveWithoutCard() {
        if( 0 < m_vListItem.Count ){
            // Same request as OnAllReceive, except that it passes a type array holding only eEQUIP
            // where OnAllReceive passes null.
            NetworkManager.PresentOpenMulti( 200, new EPresentType[]{EPresentType.eEQUIP}, UpdateList );
        }
    }
    /// <summary>
    /// 受信ボタン.
    /// </summary>
    /// <param name="presentID">プレゼントのID.</param>
    public void OnReceive( long presentID ) {
        // Called from a row's receive button with that row's present ID; UpdateList then rebuilds
        // the list from the response.
        NetworkManager.PresentOpen( presentID, UpdateList );
    }
}
