/*
 * Runs a full asset download from a single button. OnPressBtn starts a header check or cancels,
 * depending on the state. Update polls the AssetDownloaderEx component each frame to move from
 * checking to downloading to done. The close buttons stay disabled and the screen is kept awake
 * while work is in progress, and Reset clears the labels, gauge and loader.
 */
using UnityEngine;

public class DownloadAllWindow : MonoBehaviour {
	private enum EState {
		eNONE			= 0,
		eCHECKING_HEADER,	// ファイルヘッダー要求中
		eDOWNLOAD,		// ダウンロード中
		eCANCEL,		// キャンセルモード
		eEND,			// 終了
	};

	public UILabel			m_sStatus;
	public UIButton			m_sStartBtn;
	public UISprite			m_sGauge;
	public UILabel			m_sBtnText;
	public GameObject[]		m_asCloseObj;

	private EState		m_eState	= EState.eNONE;
	private AssetDownloaderEx m_sLoader	= null;

	/// <summary>
	/// Unity also calls a method named Reset in the editor when the component is added. This one
	/// clears the text and gauge, destroys any loader, re-enables the close tweens and restores the
	/// sleep timeout.
	/// </summary>
	public void Reset() {
		m_sStatus.text		= string.Empty;
		m_sGauge.fillAmount	= 0.0f;
		m_sBtnText.text		= "ダウンロード開始";
		m_eState			= EState.eNONE;
		if( null != m_sLoader ) {
			Destroy( m_sLoader );
		}
		SetClose( true );

		Screen.sleepTimeout	= SleepTimeout.SystemSetting;
	}

	// クローズボタン切り替え
	private void SetClose( bool enable ) {
		for( int ii = 0; ii < m_asCloseObj.Length; ii++ ) {
			UIPlayTween[] tween	= m_asCloseObj[ii].GetComponents<UIPlayTween>();
			for( int	ii2 = 0; ii2 < tween.Length; ii2++ ) {
				tween[ii2].enabled	= enable;
			}
		}
	}

	// ---------------------------
	// コールバック
	// ---------------------------
	public void OnPressBtn() {
		switch( m_eState ) {
		case EState.eNONE:
			this.DownloadList();
			break;
		case EState.eCHECKING_HEADER:
			this.Cancel();
			break;
		case EState.eDOWNLOAD:
			this.Cancel();
			break;
		// Presses during a cancel or after completion are ignored.
		case EState.eCANCEL:
			break;
		case EState.eEND:
			break;
		}
	}

	private void Cancel() {
		if( null != m_sLoader ) {
			m_sLoader.Cancel();
			m_sStatus.text	= string.Empty;
			m_sBtnText.text	= "キャンセル";
			m_eState		= EState.eCANCEL;
		}
	}

	private void DownloadList() {
		SetClose( false );

		m_sStatus.text	= "チェック中";
		m_sBtnText.text	= "キャンセル";
		m_eState		= EState.eCHECKING_HEADER;

		// ローダー作成しチェック
        m_sLoader       = gameObject.AddComponent<AssetDownloaderEx>();
        m_sLoader.Required = true;
        m_sLoader.Check();
		Screen.sleepTimeout	= SleepTimeout.NeverSleep;
    }

	void Update() {
		switch( m_eState ) {
		case EState.eNONE:
			break;
		case EState.eCHECKING_HEADER:
            if (m_sLoader.IsEnd) {
                //終わったのでダウンロード開始
                if (m_sLoader.Result == EDownloadResult.eSUCCESS) {
                    m_sLoader.Download();
                    m_eState    = EState.eDOWNLOAD;
				} else {
					if( false == string.IsNullOrEmpty( m_sLoader.ErrorMsg ) ) {
						PopupManager.Create( m_sLoader.ErrorMsg, null, ESEMenuKind.eWINDOW_OPEN );
					}
					this.Reset();
				}
			}
			break;
		case EState.eDOWNLOAD:
            m_sGauge.fillAmount		= m_sLoader.Progress;
            // Progress is a fraction; P2 formats it as a percentage with two decimals, e.g. 0.5
            // shows as 50.00 %.
            m_sStatus.text			= "ダウンロード中...(" +m_sLoader.Progress.ToString( "P2" ) + ")";
            if (m_sLoader.IsEnd) {
                if (m_sLoader.Result == EDownloadResult.eSUCCESS) {
                    // 削除
                    Destroy(m_sLoader);
                    m_sStatus.text      = "完了";
                    m_sBtnText.text     = "ダウンロード開始";
					// Reset does not touch the start button, so after a successful download it
					// stays disabled and the download cannot be started again from this window.
					m_sStartBtn.isEnabled	= false;
					m_eState			= EState.eEND;
					SetClose( true );
					Screen.sleepTimeout	= SleepTimeout.SystemSetting;
				} else {
					if( false == string.IsNullOrEmpty( m_sLoader.ErrorMsg ) ) {
						PopupManager.Create( m_sLoader.ErrorMsg, null, ESEMenuKind.eWINDOW_OPEN );
					}
					this.Reset();
				}
			}
			break;
		case EState.eCANCEL:
			// Waits for the loader to finish cancelling before destroying it; Reset then returns
			// the state to eNONE so another download can start.
			if( m_sLoader.IsEnd ) {
				m_eState	= EState.eEND;
				// 削除
				Destroy( m_sLoader );
				this.Reset();
			}
			break;
		case EState.eEND:
			break;
		}
	}

}
