using UnityEngine;

public class PartyEditBG : MonoBehaviour {
	/// <summary>
	/// The s_BG texture.
	/// </summary>
	public UITexture	m_sBGTexture;

	/// <summary>
	/// The background is hidden outside a quest and left as set in the scene during one. This check
	/// runs only once, on Start.
	/// </summary>
	void Start() {
		if( !QuestManager.IsProgress ) {
			m_sBGTexture.gameObject.SetActive( false );
		}
	}
}
