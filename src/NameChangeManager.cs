/*
 * Lets the player change the user name and hero name through the server. Start fills the input
 * with the current name, and Update enables the decide button only while the input is non-empty.
 * Both change methods run tweens only when the callback reports ePROGRESS.
 */
using UnityEngine;

public class NameChangeManager : MonoBehaviour
{
	public UIButton m_sDecideButton;
	public UIInput m_sUserNameInput;
	public UILabel m_sUserName;
	public UILabel m_sHeroName;

	void	Update ()
	{
		m_sDecideButton.isEnabled	= !string.IsNullOrEmpty(m_sUserNameInput.value);
	}

	void Start()
	{
		m_sUserNameInput.value		= GameStateManager.User.name;
	}

	public void	ChangeUserName()
	{
		NetworkManager.UserNameUpdate(
			m_sUserName.text,
			(result) => {
				if (result != EAction.ePROGRESS)
				{
					return;
				}
				// Takes the hero name from GameStateManager.User.name rather than from the label.
				MasterData.Chara.SetHeroName(GameStateManager.User.name);
				var manager		= FindObjectOfType<LauncherManager>();
				if (null != manager)
				{
					manager.UpdateInfo();
				}

				var tweens		= gameObject.GetComponentsInChildren<UIPlayTween>();
				foreach (var tween in tweens)
				{
					tween.Play(true);
				}
			}
		);
	}

	public void	ChangeHeroName()
	{
		NetworkManager.HeroNameUpdate(
			m_sHeroName.text,
			(result) => {
				if (result == EAction.ePROGRESS)
				{
					var tweens		= gameObject.GetComponentsInChildren<UIPlayTween>();
					foreach (var tween in tweens)
					{
						// Plays the child tweens in reverse, whereas a user-name change plays them
						// forward.
						tween.Play(false);
					}
				}
			}
		);
	}

}
