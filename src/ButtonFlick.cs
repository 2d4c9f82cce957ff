/*
 * Shows a flick command's arrow, name and button, turning the arrow by the angle UIDefine gives
 * for the attack type. All three are hidden when no data is given, and a click opens the flick
 * details popup.
 */
using UnityEngine;

public class ButtonFlick : MonoBehaviour {

	public UIButton m_button;
	public UISprite m_arrow;
	public UILabel m_name;
	private Master.FlickData m_info;

	public void SetParam(Master.FlickData info,EHeavyAttackType type) {
		m_info = info;
		if( info == null ) {
			SetNone();
			return;
		}
		// 矢印の表示を回転
		m_arrow.transform.localRotation = Quaternion.AngleAxis(UIDefine.GetFlickArrowRotation(type), Vector3.forward);

		// 名前
		m_name.text = info.name;

		m_button.gameObject.SetActive( true );
		m_arrow.gameObject.SetActive( true );
		m_name.gameObject.SetActive( true );
	}

	/// <summary>
	/// 非表示
	/// </summary>
	public void SetNone() {
		m_button.gameObject.SetActive( false );
		m_arrow.gameObject.SetActive( false );
		m_name.gameObject.SetActive( false );
	}

	public void OnClick() {
		if( m_info == null
		 || m_name == null ) {
			return;
		}
		PopupAbility.CreateFlick(m_info.type, m_info.name, m_info.detail, null);
	}
}
