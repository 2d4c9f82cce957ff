using UnityEngine;

public class PartyEditElementIcon : MonoBehaviour {
	/// <summary>
	/// The icon.
	/// </summary>
	public UISprite		m_sIcon;
	
	/// <summary>
	/// The half icon sprite left.
	/// </summary>
	public UISprite		m_sHarfIcon_Left;
	/// <summary>
	/// The half icon sprite right.
	/// </summary>
	public UISprite		m_sHarfIcon_Right;
	/// <summary>
	/// The Objct half.
	/// </summary>
	public GameObject	m_goHarf;
		
	/// <summary>
	/// The body is empty, so the icon sprites keep whatever they were given in the scene.
	/// </summary>
	public void Init( Master.EquipInfo weapon ) {
	}
}
