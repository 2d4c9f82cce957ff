/*
 * Shows one ability name on a button and opens the ability details popup when clicked. The button
 * is hidden when the ability is missing or its catalog number is zero or less.
 */
using UnityEngine;

public class ButtonAbility : MonoBehaviour {

	public UIButton m_button;
	public UILabel m_name;
	private Master.AbilityInfo	m_info;

	/// <summary>
	/// 初期化処理
	/// </summary>
	private void Init() {
		// Lazily fills in the button and name label, taking the first UILabel found among the
		// children, inactive ones included, so the inspector links may be left empty.
		if( m_button == null ) {
			m_button = gameObject.GetComponent<UIButton>();
		}
		if( m_name == null ) {
			UILabel[] names = gameObject.GetComponentsInChildren<UILabel>(true);
			if( names.Length > 0 ) {
				m_name = names[0];
			}
		}
	}

	public void SetParam(int abilityCn) {
		SetParam( MasterData.Ability.Find(abilityCn) );
	}

	/// <summary>
	/// ボタンにアビリティ情報を設定
	/// </summary>
	public void SetParam(Master.AbilityInfo info)
	{
		Init();

		m_info = info;
		if( info == null
		 || info.cn <= 0 ) {
			SetNone();
			return;
		}
		// セットできたので表示
		gameObject.SetActive(true);
		// 名前の色変え
		if( m_name != null ) {
            GameStateManager.SetAbillityText(m_name, info.name, info.type);
		}
	}

	/// <summary>
	/// ボタンを押した時の処理
	/// </summary>
	public void OnClick() {
		if( m_info == null
		 || m_name == null ) {
			return;
		}

		// The stored type is cast to EBattleAbilityType for the popup.
		PopupAbility.CreateAbility((EBattleAbilityType)m_info.type, m_info.name, m_info.detail, null);
	}

	/// <summary>
	/// 非表示
	/// </summary>
	public void SetNone() {
		gameObject.SetActive(false);
	}
}
