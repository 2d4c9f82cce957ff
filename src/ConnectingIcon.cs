using UnityEngine;

/// <summary>
/// 通信中アイコン : shown while someone asks for it each frame (a request waiting for its reply),
/// hidden at the end of the first frame without a request. One instance lives across scenes.
/// </summary>
public class ConnectingIcon : MonoBehaviour {
	/// <summary>
	/// 表示するアイコン
	/// </summary>
	public GameObject m_goIcon;

	static ConnectingIcon s_sInstance = null;
	int m_iRequestFrame = -1;

	/// <summary>
	/// このフレームの表示要求
	/// </summary>
	public static void DispRequest() {
		if ( s_sInstance == null ) {
			GameObject obj = Instantiate( Resources.Load( "UI/Common/ConnectingIcon" ) ) as GameObject;
			DontDestroyOnLoad( obj );
			s_sInstance = obj.GetComponent<ConnectingIcon>();
		}
		s_sInstance.m_iRequestFrame = Time.frameCount;
		s_sInstance.m_goIcon.SetActive( true );
	}

	void LateUpdate() {
		if ( m_iRequestFrame < Time.frameCount ) {
			m_goIcon.SetActive( false );
		}
	}
}
