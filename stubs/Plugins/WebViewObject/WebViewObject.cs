// Stand-in for the WebViewObject plug-in (a native web view over the game screen). Written from
// the scripts' calls. It opens nothing: it logs each URL it is asked to load and keeps what a view
// would hold (the pages visited, margins, visibility, the page-message callback).
using System;
using System.Collections.Generic;
using UnityEngine;

public class WebViewObject : MonoBehaviour
{
	readonly List<string> m_history = new List<string>();
	Action<string> m_callback;
	bool m_visible;
	int m_left, m_top, m_right, m_bottom;

	public void Init(Action<string> cb) { m_callback = cb; }

	public void LoadURL(string url)
	{
		m_history.Add(url);
		UnityEngine.Debug.Log("WebViewObject: not opened (no web view here): " + url);
	}

	public void SetMargins(int left, int top, int right, int bottom) { m_left = left; m_top = top; m_right = right; m_bottom = bottom; }
	public void SetVisibility(bool visibility) { m_visible = visibility; }
	public bool GetVisibility() { return m_visible; }
	public bool CanGoBack() { return m_history.Count > 1; }

	public void Back()
	{
		if (!CanGoBack()) return;
		m_history.RemoveAt(m_history.Count - 1);
		UnityEngine.Debug.Log("WebViewObject: back to " + m_history[m_history.Count - 1]);
	}

	public void Reload()
	{
		if (m_history.Count > 0) UnityEngine.Debug.Log("WebViewObject: not reloaded (no web view here): " + m_history[m_history.Count - 1]);
	}
}
