/*
 * Name entry popup prefilled with the user name, whose decide button works only for non-empty
 * input. Deciding sends the name. On ePROGRESS the hero name is set from the stored user name, and
 * when an Init callback exists the window closes and calls it.
 */
using UnityEngine;

public class NameEntryWindow : MonoBehaviour 
{
	public UIInput m_sInput;
	public UITweenReset m_sAnim;
	public UIButton m_sDecideButton;

	public delegate void Result();
	private Result m_sDelegate;

	void Update()
	{
		m_sDecideButton.isEnabled = (!string.IsNullOrEmpty(m_sInput.value));
	}
	
	void Awake()
	{
		m_sInput.defaultText = GameStateManager.User.name;
		m_sInput.value = GameStateManager.User.name;
	}

	public void Init(Result del)
	{
		m_sDelegate = del;
		m_sAnim.ResetTweenForward();
	}

	public void OnDecide()
	{
		NetworkManager.UserNameUpdate( m_sInput.value,
			(EAction act) => {
				if(EAction.ePROGRESS == act)
				{
					MasterData.Chara.SetHeroName( GameStateManager.User.name );

					if(null != m_sDelegate)
					{
						m_sAnim.ResetTweenReverse();
						m_sDelegate();
					}
				}
			}
		);
	}
}
