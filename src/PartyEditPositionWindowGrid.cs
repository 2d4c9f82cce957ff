/*
 * Draws one slot of the position window: Init stores the character number, shows its icon for
 * numbers 0 and above or hides it for negatives, and clears the highlight.
 */
using UnityEngine;

public class PartyEditPositionWindowGrid : MonoBehaviour {
	#region 外部
	// Hierarchy
	public UISprite					m_sIcon;			//!< キャラアイコン表示用
	public UISprite					m_sSelect;			//!< 選択中の場合に表示するアイコン

	// member
	int							m_iNo = -1;			//!< キャラクターの番号
	public int					No{
		get{
			return m_iNo;
		}
	}
	#endregion

	// Use this for initialization
	void Awake () {
		m_sIcon.gameObject.SetActive(false);
		m_sSelect.gameObject.SetActive(false);
	}

	public void Init( int no ){
		m_iNo = no;
		if( 0 <= no ){
			// For example, number 3 uses the sprite "chara_num_03_L".
			m_sIcon.spriteName = "chara_num_" + no.ToString("D2") + "_L";
			m_sIcon.gameObject.SetActive(true);
		}
		else{
			m_sIcon.gameObject.SetActive(false);
		}
		Select(false);
	}

	public void Select( bool enable ){
		m_sSelect.gameObject.SetActive(enable);
	}

}
