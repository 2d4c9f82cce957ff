/*
 * Looks up a user by friend code, shows the first candidate in one reused FriendListItem, and
 * sends a friend request to whoever that card shows.
 */
using UnityEngine;

public class FriendSearch : MonoBehaviour {

	public UILabel m_sCodeText;
	public AnimationController m_sResultItemAnim;
	public FriendListItem m_sInfo;
	public UIButton m_sCopyButotn;

	// Use this for initialization
	void Start ()
	{
		m_sCopyButotn.gameObject.SetActive (false);
	}

	public void Search()
	{
		string freindCode = m_sCodeText.text;
		if (string.IsNullOrEmpty (freindCode)) {
			return;
		}
		// A result card that has fully animated in is hidden before the new search.
		if( m_sResultItemAnim.IsInAnimationEnd() ){
			m_sResultItemAnim.PlayOutAnimation ();
		}
		NetworkManager.FriendSearch (freindCode, new APIResult ((result) => {
			if (result != EAction.ePROGRESS) {
				return;
			}
			FriendInfo info = GameStateManager.ResData.friend;
			// より前に一致していたのでMAX1以外は来ない
			if (info.candidate != null && 0 < info.candidate.Count) {
				m_sInfo.Init (info.candidate[0]);
				m_sResultItemAnim.PlayInAnimation ();
			}
		}));
	}
	public void Request()
	{
		// The target is the UserID stored by the last Init of the result card.
		NetworkManager.FriendRequest ( m_sInfo.UserID, new APIResult ((result) => {
			if (result != EAction.ePROGRESS) {
				return;
			}
			if( m_sResultItemAnim.IsInAnimationEnd() ){
				m_sResultItemAnim.PlayOutAnimation ();
			}
		}));
	}
	public void Cancel()
	{
		if (m_sResultItemAnim.IsInAnimationEnd ()) {
			m_sResultItemAnim.PlayOutAnimation ();
		}
	}
}
