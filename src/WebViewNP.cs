/*
 * Owns the native web view. Awake registers the instance that GetInst returns, and WebViewCreate
 * builds a new "WebViewObject" that loads m_Url inside margins taken from two marker objects.
 * Update then pushes m_visibility to that view each frame. SetURL and SetVisibility only store
 * values, so the URL must be set before WebViewCreate. Back, Reload and CanGoBack do nothing, or
 * return false, until a view exists.
 */
using System;
using UnityEngine;

public class WebViewNP : MonoBehaviour
{
	/// <summary>
	/// Holds the most recent instance to run Awake.
	/// </summary>
	private static WebViewNP g_srcInst;
	public string m_Url;
	public float m_fMarginLeft = 0f;
	public float m_fMarginTop = 0f;
	public float m_fMarginRight = 0f;
	public float m_fMarginBottom = 0f;

	private bool m_visibility = false;

	private WebViewObject m_webViewObject;
	public Camera WebViewCamera;
	public GameObject Right_Top;
	public GameObject Left_Bottom;

	public void Awake()
	{
		g_srcInst = this;
	}

	public static WebViewNP GetInst() { return g_srcInst; }

	// Update is called once per frame
	void Update()
	{
		// Compared every frame, so a change made through SetVisibility takes effect on the next
		// Update.
		if (m_webViewObject != null && m_webViewObject.GetVisibility() != m_visibility)
		{
			m_webViewObject.SetVisibility(m_visibility);
		}
	}
	
	public void WebViewCreate( Action<string> cb = null )
	{
		bool isSupport = true;
		
		if ( isSupport )
		{
			m_webViewObject = new GameObject("WebViewObject").AddComponent<WebViewObject>();
			m_webViewObject.Init( cb );
			m_webViewObject.LoadURL(m_Url);
			Debug.Log( "WebViewNP : LoadURL->" + m_Url, this);

			Vector2 scrSize = new Vector2(Screen.width, Screen.height);
			Vector3 scrSizeWorld = WebViewCamera.ScreenToWorldPoint(scrSize);
			Vector3 cameraToWorld = WebViewCamera.ScreenToWorldPoint(Vector3.zero);
			// World-space span of the whole screen, measured from the point at its bottom-left
			// corner.
			Vector3 worldSize = scrSizeWorld - cameraToWorld;

			// The left margin comes from Left_Bottom.x as a fraction of the world width, and the
			// right margin from 1 minus Right_Top.x.
			Vector3 rightTopToCenter = Right_Top.transform.position - cameraToWorld;
			// E.g. with a world width of 10 and Right_Top 8 units from the bottom-left corner, ret
			// is 0.8 and right is 0.2, which on a 1000-pixel screen gives a 200-pixel right
			// margin.
			float ret = rightTopToCenter.x / worldSize.x;
			float right = 1.0f - ret;
			float ret2 = rightTopToCenter.y / worldSize.y;
			float top = 1.0f - ret2;
	
			Vector3 leftBottomToCenter = Left_Bottom.transform.position - cameraToWorld;
			float left = leftBottomToCenter.x / worldSize.x;
			float bottom = leftBottomToCenter.y / worldSize.y;

			// Fractions become pixels, truncated by the int cast.
			int retMarginLeft = (int)(left * Screen.width);
			int retMarginTop = (int)(top * Screen.height);
			int retMarginRight = (int)(right * Screen.width);
			int retMarginBottom = (int)(bottom * Screen.height);

			m_webViewObject.SetMargins( retMarginLeft, retMarginTop, retMarginRight, retMarginBottom);
			m_webViewObject.SetVisibility(m_visibility);
			Debug.Log( "" + retMarginLeft + "," + retMarginTop + "," + retMarginRight+ "," + retMarginBottom);
			Debug.Log( "" + m_Url);
		}
		else
		{
			Debug.LogWarning("Cannot use webview",this);
		}
	}
	
	public bool SetVisibility(bool visibility)
	{
		this.m_visibility = visibility;
		return this.m_visibility;
	}
	
	public string SetURL(string URL)
	{
		this.m_Url = URL;
		return this.m_Url;
	}

	public void Back()
	{
		if (m_webViewObject != null)
		{
			m_webViewObject.Back();
			return;
		}
	}
	
	public bool CanGoBack()
	{
		if (m_webViewObject != null)
		{
			return m_webViewObject.CanGoBack();
		}
		return false;
	}

	public void Reload()
	{
		if (m_webViewObject != null)
		{
			m_webViewObject.Reload();
			return;
		}
	}
}
