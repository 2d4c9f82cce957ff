/*
 * Controls a panel of up to m_asList choice buttons. SetText fills a slot's label and points its
 * click at a named method on a target. In activates the panel, plays its in animation (snapping to
 * the end on skip) and enables every child button. Out plays the out animation and disables them
 * while the panel stays active. OnClose deactivates the panel.
 */
using UnityEngine;

// 3つ選択肢
public class SelectManager : MonoBehaviour {
	
	[System.Serializable]
	public struct SelectInfo
	{
		public UILabel sLabel;
		public UIButton sButton;
	}
	
	// 選択肢
	public SelectInfo[] m_asList = null;
	
	// 選択肢1 or 2 or 3
	public string GetText(int idx)
	{
		// idx must be within m_asList.
		return m_asList[idx].sLabel.text;
	}
	
	// 選択するボタン押したら覆っているのを消す
	public void OnClose()
	{
		gameObject.SetActive(false);
	}
		
	// 表示
	// true => アニメーションせずにそのまま下まで
	public void In(bool skip)
	{
		Debug.Log("Select In");
		// 表示にしてアニメーションスタート
		gameObject.SetActive(true);
		gameObject.GetComponent<AnimationController>().PlayInAnimation();
		
		if(skip)
		{
			gameObject.GetComponent<AnimationController>().SetInAnimEnd();
		}
		
		// The buttons are collected after SetActive(true), because the default
		// GetComponentsInChildren skips inactive objects.
		UIButton[] buttons = gameObject.GetComponentsInChildren<UIButton>();
		
		foreach(UIButton btn in buttons)
		{
			btn.isEnabled=true;
		}
	}
	
	// 表示したものを隠す
	// true => アニメーションせずにそのまま下まで
	public void Out(bool skip)
	{
		Debug.Log("Select Out");
		// そのままオブジェクト殺さずに下げておく
		gameObject.GetComponent<AnimationController>().PlayOutAnimation();
		
		if(skip)
		{
			gameObject.GetComponent<AnimationController>().SetOutAnimEnd();
		}
		
		UIButton[] buttons = gameObject.GetComponentsInChildren<UIButton>();
		
		foreach(UIButton btn in buttons)
		{
			btn.isEnabled=false;
		}
	}
	
	// アニメーションが終わっているかどうか
	// false => アニメーション終わってる
	public bool IsAnimation()
	{
		// True while the animation is still running.
		return !gameObject.GetComponent<AnimationController>().IsAnimationEnd();
	}
	
	public void SetText(int index , string word , MonoBehaviour target , string eventName )
	{
	
		// Clearing first keeps repeated SetText calls from stacking several handlers on one
		// button.
		m_asList[index].sButton.onClick.Clear();
		m_asList[index].sLabel.MarkAsChanged();
		m_asList[index].sLabel.text = word;

		m_asList[index].sButton.onClick.Add( new EventDelegate( target , eventName  ) );
	}

}
