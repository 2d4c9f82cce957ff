/*
 * Runs a web view page through the steps of WebView_STEP. Update shows the chosen background and
 * plays the in-animation, then opens the URL through WebViewNP once that animation ends. It then
 * waits until Dismiss is called, plays the out-animation and tears the view down. Messages from
 * the page reach CallBack, which updates the back button or dismisses the page.
 */
using System;
using UnityEngine;

public class Webview : MonoBehaviour
{
	public	enum	WebView_STEP
	{
		eINIT	= 0,	//初期化とか
		eOPEN,		//オープン中
		eWait,		//閉じるのを待つ ボタン押して閉じる
		eCLOSE,		//クローズ中
		eEND,		//終了作業
	};

	
	private WebView_STEP	m_step;
	public AnimationController	m_animCon;
	private bool		m_bRequestClose;

	public string m_Url;

	public GameObject[] m_bgObjects;
	private bool m_bBackBlack = true;
	private int m_bgElement = 0;

	//戻るボタン
	public UIButton m_btnBack;

	//終了後に呼ばれるコールバック
	private Action m_finishCallback;

	public void SetBackBlack(bool black)
	{
		m_bBackBlack = black;
	}

	// Update is called once per frame
	void Update ()
	{
		switch( m_step )
		{
		case WebView_STEP.eINIT:
			SetBackButton(false);
			Bringin();
			// Steps advance by increment, so the enum order must match the flow.
			m_step++;
			break;
		case WebView_STEP.eOPEN:
			//オープン待ち
			if( null == m_animCon || m_animCon.IsAnimationEnd() )
			{
				OnActive();
				m_step++;

				Debug.Log("WebVIEW!");

				// URL and visibility must be stored before WebViewCreate, which reads both.
				WebViewNP.GetInst().SetVisibility(true);
				WebViewNP.GetInst().SetURL(m_Url);
				WebViewNP.GetInst().WebViewCreate (new Action<string>(this.CallBack));
			}
			break;
		case WebView_STEP.eWait:
			//クローズ待ち
			if( m_bRequestClose == true )
			{
				SetButtonEnable( false );
				if( null != m_animCon )
				{
					m_animCon.PlayOutAnimation();
				}
				m_step		= WebView_STEP.eCLOSE;

				WebViewNP.GetInst().SetVisibility(false);
				// Found by the name WebViewNP gives the object it creates.
				GameObject obj = GameObject.Find("WebViewObject");
				Destroy( obj );
			}
			break;
		case WebView_STEP.eCLOSE:
			//クローズ待ち
			if( null == m_animCon || m_animCon.IsAnimationEnd() )
			{
				OnFinish();
				m_bgElement = 0;
				m_step	= WebView_STEP.eEND;
			}
			break;
		case WebView_STEP.eEND:
			m_step	= WebView_STEP.eINIT;
			break;
		}
	}

	//入場
	private void Bringin() {

		for( int i = 0; i < m_bgObjects.Length; ++i )
		{
			// Only the entry at m_bgElement is shown; e.g. with three objects and element 1, only
			// the second is active, and an out-of-range element hides them all.
			if( i == m_bgElement ) {
				m_bgObjects[i].SetActive( true );
			}
			else {
				m_bgObjects[i].SetActive( false );
			}
		}
		Debug.Log("WEBBGOBJECT : "  + m_bgElement);


		m_bRequestClose = false;
		SetButtonEnable(false);

		//イントロが指定されていたら再生しておく
		if( null != m_animCon ) {
			m_animCon.PlayInAnimation();
		}
	}
	
	protected void OnActive() {
		SetButtonEnable( true );
		Debug.Log("ONACTIVE");
	}
	
	private void SetButtonEnable(bool enable) {
		// Toggles the button components themselves, separately from SetBackButton, which shows or
		// hides the back button's object.
		UIButton[] array = base.GetComponentsInChildren<UIButton>();
		for( int i = 0; i < array.Length; ++i ) {
			array[i].enabled = enable;
		}
	}

	public void		Dismiss(){
		// Requests outside eWait, such as during the opening animation, are ignored.
		if( m_step == WebView_STEP.eWait )
		{
			m_bRequestClose = true;
		}
	}


	//終了作業
	protected void OnFinish() {
		//コンポーネントをオフにして未描画にしておく
		base.gameObject.SetActive( false );

		if( null != m_finishCallback )
		{
			m_finishCallback();
		}
		Destroy( this.gameObject );
	}

	public void GoBack()
	{
		WebViewNP.GetInst().Back();
	}

	public void SetBackButton(bool enable)
	{
		if (m_btnBack != null)
		{
			m_btnBack.gameObject.SetActive(enable);
		}
	}

	public void SetBgElement(int bgElement)
	{
		m_bgElement = bgElement;
	}

	public void CallBack(string message)
	{
		Debug.Log(message);

		string im = null, ec = null;
		// Splits at the first '?' only, so "FinishLoad?a=1?b" gives im "FinishLoad"; the full
		// message still goes to GameStateManager before the switch.
		string[] s = message.Split(new char[]{ '?' }, 2);
		if (s != null && s.Length >= 1) im = s[0];
		if (s != null && s.Length >= 2) ec = s[1];
		Debug.Log(im);

		if (im == null) return;

		//URLロード受信メッセージ判断
		//home側の解釈
		GameStateManager.LoadURLMessage(message);

		switch(im)
		{
		case "StartLoadWithRequest":
			break;
		case "FinishLoad":
			// The back button appears only when the web view has history to go back to.
			SetBackButton(WebViewNP.GetInst().CanGoBack());
			break;
		case "CanGoBack":
			SetBackButton(true);
			break;
		case "SceneMove":
			Dismiss();
			break;
		}
	}
}
