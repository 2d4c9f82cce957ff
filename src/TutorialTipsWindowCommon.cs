using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Tutorial tips outside battle: pages of a picture and a tutorial text, registered in order and
/// shown one by one; a tap leaves the page (running its close action) and shows the next. The
/// window goes away after the last page.
/// </summary>
public class TutorialTipsWindowCommon : MonoBehaviour
{
	public UITexture	m_texTips;				// 説明画像
	public UILabel		m_sText;				// 説明文
	public UILabel		m_sPage;				// ページ数
	public UITweenReset	m_sAnim;

	private class Page
	{
		public string			sTexture;
		public int				iTextID;
		public System.Action	dClose;
	}

	private List<Page>	m_vPage = new List<Page>();
	private int			m_iIndex = 0;

	public static TutorialTipsWindowCommon Create()
	{
		GameObject obj = Object.Instantiate( Resources.Load( "UI/Common/PopupTutorialTips" ) ) as GameObject;
		return obj.GetComponent<TutorialTipsWindowCommon>();
	}

	/// <summary>
	/// Adds a page: the picture Tutorial/texture and the tutorial text textId; close runs when the
	/// page is left.
	/// </summary>
	public void RegistPage( string texture, int textId, System.Action close = null )
	{
		m_vPage.Add( new Page { sTexture = texture, iTextID = textId, dClose = close } );
	}

	public void DispTutorial()
	{
		m_iIndex = 0;
		if( m_vPage.Count <= 0 )
		{
			Destroy( gameObject );
			return;
		}
		gameObject.SetActive( true );
		Disp();
		m_sAnim.ResetTweenForward();
		Sound_Manager.SE.PlaySE( ESEMenuKind.eWINDOW_OPEN );
	}

	private void Disp()
	{
		Page page = m_vPage[m_iIndex];
		m_texTips.mainTexture = Resources.Load( "Tutorial/" + page.sTexture ) as Texture;
		m_sText.text = TextManager.Get( ETextType.tutorial, page.iTextID );
		m_sPage.text = ( m_iIndex + 1 ).ToString() + "/" + m_vPage.Count.ToString();
	}

	/// <summary>
	/// A tap on the window.
	/// </summary>
	public void OnClick()
	{
		if( m_iIndex >= m_vPage.Count )
		{
			return;
		}
		Page page = m_vPage[m_iIndex];
		m_iIndex++;
		if( m_iIndex < m_vPage.Count )
		{
			Disp();
			Sound_Manager.SE.PlaySE( ESEMenuKind.eSELECT );
		}
		else
		{
			Sound_Manager.SE.PlaySE( ESEMenuKind.eWINDOW_CLOSE );
			Destroy( gameObject );
		}
		if( page.dClose != null )
		{
			page.dClose();
		}
	}
}
