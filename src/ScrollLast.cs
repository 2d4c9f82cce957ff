/*
 * Keeps the adventure log scroll view showing its newest text. When the log label's printed height
 * is over 600, Reset turns off the collider object and scrolls by the height minus 300 minus the
 * current local y. Otherwise it turns the collider on.
 */
using UnityEngine;

//アドベンチャー用のスクロールビュー
//一番下を常時表示する
public class ScrollLast : MonoBehaviour {
	
	//テキスト
	public UILabel		m_sLog = null;
	
	//衝突判定のオブジェクト
	public GameObject	m_goCollider = null;
	
	private UIScrollView m_sScroll = null;

	private void Awake()
	{
		m_sScroll = GetComponent<UIScrollView>();
	}
	
	public void Reset()
	{
		if( 600.0f < m_sLog.printedSize.y )
		{
			Vector3 pos =  transform.localPosition;
			
			//スクロールすると衝突判定が狂うので、一旦無効化させる
			m_goCollider.SetActive( false );
			
			// For example, a height of 900 at local y 0 scrolls by 600.
			m_sScroll.MoveRelative( new Vector3( 0.0f , -300.0f + m_sLog.printedSize.y - pos.y , 0.0f ) );
		}
		else
		{
			m_goCollider.SetActive( true );
		}
	}
}
