using UnityEngine;

/// <summary>
/// カーソル表示クラス.
/// </summary>
public class CursorIcon : MonoBehaviour {

    private static CursorIcon sInstance = null;
    /// <summary>
	/// Creates the instance.
	/// </summary>
	/// <returns>The instance.</returns>
	public static CursorIcon Instance
    {
        get
        {
            if ( null == sInstance )
            {
                // AddComponent runs Awake right away, and Awake assigns sInstance, so the getter
                // returns the new component on the first call.
                new GameObject().AddComponent<CursorIcon>();
            }
            return sInstance;
        }
    }
    
    //--------------------------------------------------------------
    /// Cursorの状態
    private enum EState {
        eNORMAL,		// 通常状態
        eCLICK,			// クリック
        eDRAG,			// ドラッグ中
        eDRAGEND,		// ドラッグ終了直前
    }
    //--------------------------------------------------------------
    /// <summary>
    /// 現在表示しているCursor
    /// </summary>
    public GameObject		m_goCurrentCursor;
    /// <summary>
    /// Cursor全種類
    /// </summary>
    public GameObject[]		m_goCursor;
    /// <summary>
    /// NGUI用のカメラ
    /// </summary>
    public Camera			m_sNGUICamera;

    //--------------------------------------------------------------
    private EState		m_eState;	// カーソルステート
    public bool 	    m_bDisp = true;	// カーソル表示するか

    /// <summary>
    /// Gets or sets a value indicating whether this <see cref="CursorIcon"/> disp cursor.
    /// </summary>
    /// <value><c>true</c> if disp cursor; otherwise, <c>false</c>.</value>
    public bool DispCursor
    {
        get { return m_bDisp; }
        // Reapplies the current state so that a change in visibility takes effect at once, not on
        // the next state change.
        set { m_bDisp = value; SetDispCursor(m_eState); }
    }

    //--------------------------------------------------------------
    /// <summary>
    /// Awake this instance.
    /// </summary>
	void Awake()
    {
        // The most recent Awake wins. A second CursorIcon replaces the stored instance, and the
        // earlier one, kept across scene loads, is destroyed.
        if (null != sInstance && this != sInstance) {
            Destroy(sInstance.gameObject);
        }
        sInstance = this;

		sInstance.name = this.GetType().FullName;

        // Canmera取得
		if( null == m_sNGUICamera ){
			m_sNGUICamera = gameObject.GetComponentInChildren<Camera>();
		}
        
		// The cursor object persists across scene loads, so the same icon is reused.
		DontDestroyOnLoad( gameObject );

		// カーソルの表示状態設定
		SetDispCursor( m_eState );
	}
    
	/// <summary>
	/// Sets the disp cursor.
	/// </summary>
	/// <param name="state">State.</param>
	void SetDispCursor( EState state ){
        // The EState value indexes m_goCursor. The array must list NORMAL, CLICK, DRAG and DRAGEND
        // in that order and hold at least four entries. A cursor that Instance made has none, and
        // shows nothing.
        if (0 == m_goCursor.Length) {
            return;
        }
        m_eState = state;                          // ステート更新

        // 自クラスの場合は変更しない
        for (int i = 0; i < m_goCursor.Length; ++i) {
            // Every cursor except the one for the new state is hidden, so at most one is ever
            // active.
            if (m_goCursor[i] != m_goCursor[(int)m_eState]) {
                m_goCursor[i].SetActive(false);
            }
        }

        // 表示・非表示を切り替え
        if (m_bDisp != m_goCursor[(int)m_eState].activeSelf) {
            // 表示アクティブ状態設定
            m_goCursor[(int)m_eState].SetActive(m_bDisp);
        }

        // カーソル切り替え
        m_goCurrentCursor = m_goCursor[(int)m_eState];
    }

	/// <summary>
	/// Update this instance.
	/// </summary>
	void Update(){
		
		// アイコンの状態更新
		UpdateIcon();

        // When a key is pressed and no UI object is selected, input switches to controller mode
        // and the first UIButtonKeys found becomes the selection.
        if (Input.anyKeyDown)                                           // Inputチェック
        {
            bool is_controller = false;                                 // コントローラー操作フラグ
            if (null == UICamera.selectedObject)                        // ボタン未選択判定
            {
                Debug.Log("-- null ");
                is_controller = true;                                   // フラグオン
            }

            if (is_controller)                                          // コントローラー操作か判定
            {
                UIButtonKeys button_comp = Object.FindObjectOfType<UIButtonKeys>();// 初期ボタン取得
                if (button_comp)                                        // 取得チェック
                {
                    Debug.Log("**" + button_comp.gameObject.name);
                    UICamera.currentScheme = UICamera.ControlScheme.Controller;
                    UICamera.selectedObject = button_comp.gameObject;   // タッチ扱いで初期ボタン更新
                    
                }
            }
        }

		// カーソルが現在の入力位置に重なるように更新
		foreach( GameObject obj in m_goCursor ){
            // The pointer is converted to viewport space and clamped to 0..1, so the icon stays on
            // screen. For example, x=540 on a 1080-wide camera gives 0.5.
            Vector3 pos = Input.mousePosition;
            pos.x = Mathf.Clamp01(pos.x / m_sNGUICamera.pixelWidth);
            pos.y = Mathf.Clamp01(pos.y / m_sNGUICamera.pixelHeight);

            Vector3 wp = m_sNGUICamera.ViewportToWorldPoint(pos);
            // The world point is converted into each cursor's parent space. z is zeroed so the
            // icon stays on the UI plane.
            pos = obj.transform.parent.InverseTransformPoint(wp);

            pos.z = 0;
			obj.transform.localPosition = pos;
		}
    }
	/// <summary>
	/// Updates the icon.
	/// </summary>
	void UpdateIcon(){

        switch (m_eState) {
            case EState.eNORMAL:
                {
                    // 何もない
                }
                break;
            case EState.eCLICK:
                {
                    // クリックアニメーション終了したか判定
                    if ( !m_goCurrentCursor.animation.isPlaying ){
                        SetDispCursor( EState.eNORMAL );
                    }
                }
                break;
            case EState.eDRAG:
                {
                    // 何もない
                }
                break;
            case EState.eDRAGEND:
                {
                    // ドラッグ終了アニメーション終了したか判定
                    if( !m_goCurrentCursor.animation.isPlaying ){
                        SetDispCursor( EState.eNORMAL );
                    }
                }
                break;
        }
    }

	/// <summary>
	/// Raises the click event.
	/// </summary>
	void OnClick(){
		// HACK:みんなOnClickとってきちゃうので抑制
		if( gameObject != UICamera.currentTouch.current )
		{
			// クリック設定（じつはここどーでも良い）
			UIButton uiButton = UICamera.currentTouch.current.GetComponentInChildren<UIButton>();
			if( null != uiButton )
			{
				SetDispCursor( EState.eCLICK );
			}
		}
	}
	/// <summary>
	/// Raises the hover event.
	/// </summary>
	/// <param name="on">If set to <c>true</c> on.</param>
	void OnHover( bool on )
	{
		// マウスにくっついてくるようにしてると
		// OnHoverが取れないので・・・・
		if( on )
		{
			// Clearing the selection while hovering lets hover events keep arriving even though
			// the cursor follows the pointer.
			UICamera.selectedObject = null;
		}
	}

	/// <summary>
	/// Raises the drag start event.
	/// </summary>
	void OnDragStart(){
		// HACK:みんなOnDragStartとってきちゃうので抑制
		if( gameObject != UICamera.currentTouch.current )
		{
			GameObject view = UICamera.currentTouch.current;
			UIDragScrollView scroll = view.GetComponentInChildren<UIDragScrollView>();
			if( null != scroll )
			{
				SetDispCursor( EState.eDRAG );
                // Forward speed is set explicitly because OnDragEnd leaves the same clip at -1.
                m_goCurrentCursor.animation[m_goCurrentCursor.animation.clip.name].speed = 1.0f;
			}
		}
	}
	/// <summary>
	/// Raises the drag end event.
	/// </summary>
	void OnDragEnd(){
		// ドラッグ中のみ終了させる
		if( EState.eDRAG == m_eState )
		{
			// The state is assigned directly rather than through SetDispCursor, so the drag cursor
			// stays visible while its clip plays back.
			m_eState = EState.eDRAGEND;
            if (!m_goCurrentCursor.animation.isPlaying)
            {
                // A clip that has stopped is moved to its end first, so reverse playback has
                // frames to run through.
                m_goCurrentCursor.animation[m_goCurrentCursor.animation.clip.name].normalizedTime = 1f;
            }
			// Negative speed plays the drag animation backwards. UpdateIcon returns to NORMAL once
			// it stops.
			m_goCurrentCursor.animation[m_goCurrentCursor.animation.clip.name].speed = -1.0f;
			m_goCurrentCursor.animation.Play();
		}
	}
}
