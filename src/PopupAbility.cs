/*
 * Two factories that instantiate the PopupSkill prefab from Resources, set the description, one
 * progress action and the result delegate, then fill the type and name labels. The prefab must
 * carry a PopupAbility component.
 */
using UnityEngine;

public class PopupAbility : PopupManager
{
	public UILabel			m_labAbilityType;
	public UILabel			m_labAbilityName;

	public static GameObject CreateAbility( EBattleAbilityType type, string name, string description, PopupManager.Result del = null )
	{
		// 生成
		GameObject obj = Instantiate( Resources.Load( "UI/Common/PopupSkill" ) ) as GameObject;
		
		Vector3 pos = Vector3.zero;
		// Both factories place the popup at z -10 at the origin of its local space.
		pos.z = -10.0f;
		obj.transform.localPosition = pos;

		PopupAbility popup = obj.GetComponent<PopupAbility>();
		popup.SetContent( description );
		// Sets a single action, at index 0, with an empty label.
		popup.SetAction( 0, EAction.ePROGRESS, string.Empty );
		popup.SetDelegate( del );

		// タイプ名
		string menuType = "アビリティ";
		switch( type )
		{
		// Only leader abilities get their own heading. Every other type keeps the generic heading
		// set above.
		case EBattleAbilityType.eLEADER:		menuType = "リーダーアビリティ";		break;
		}
		popup.m_labAbilityType.text = menuType;

		// The ability type is passed on as an int for the name formatting.
		GameStateManager.SetAbillityText( popup.m_labAbilityName, name, (int)type );
		
		return obj;
	}
	
	public static GameObject CreateFlick( int type, string name, string description, PopupManager.Result del = null )
	{
		// 生成
		GameObject obj = Instantiate( Resources.Load( "UI/Common/PopupSkill" ) ) as GameObject;
		
		Vector3 pos = Vector3.zero;
		pos.z = -10.0f;
		obj.transform.localPosition = pos;
		
		PopupAbility popup = obj.GetComponent<PopupAbility>();
		popup.SetContent( description );
		popup.SetAction( 0, EAction.ePROGRESS, string.Empty );
		popup.SetDelegate( del );
		
		// タイプ名
		string menuType = "フリック技";
		// Flick techniques always get this fixed heading, whatever their type.
		popup.m_labAbilityType.text = menuType;

		GameStateManager.SetAbillityText( popup.m_labAbilityName, name, type );
		
		return obj;
	}
}
