/*
 * Wraps a CharaModel for menu screens. CreateCharaModel builds the body, helm, face, hair and
 * weapons from an equipment list, then marks the model as created. After that, each time the
 * object is enabled, the character returns to its stay motion. The other public methods pass
 * straight through to the CharaModel.
 */
using UnityEngine;

public class MenuCharaModel : MonoBehaviour
{
	/// <summary>
	/// Becomes true in CreateCharaModel. It stops OnEnable from setting a motion on a model that
	/// has not been built yet.
	/// </summary>
	private bool m_created;
    public CharaModel m_charaModel;


	/// <summary>
	/// equipList is indexed by EEquipmentPart and must cover eBODY, eHEAD, eMAIN_WEAPON and eSUB_WEAPON.
	/// </summary>
	public void CreateCharaModel(int[] equipList)
	{
		// モデルを設定
		m_charaModel.Init();
		// Set right after Init, before any part is set up.
		m_charaModel.MenuModel = true;
        m_charaModel.SetupBody(equipList[(int)EEquipmentPart.eBODY]);
        m_charaModel.SetupHelm(equipList[(int)EEquipmentPart.eHEAD]);
        m_charaModel.SetupFace();
        m_charaModel.SetupHair();
        m_charaModel.SetupMainWeapon(equipList[(int)EEquipmentPart.eMAIN_WEAPON]);
		// Asks the CharaModel for its weapon type after the main weapon is set up. For dual swords
		// or knuckles the sub-weapon slot is left unset.
		if( this.GetWeapon() != EEquipmentType.eDUALSWORD &&
			this.GetWeapon() != EEquipmentType.eKNUKCLE )
		{
			m_charaModel.SetupSubWeapon(equipList[(int)EEquipmentPart.eSUB_WEAPON]);
		}

        // Created
        m_created = true;
	}

	/// <summary>
	/// アクティブが切り替えたタイミング.
	/// </summary>
	public void OnEnable()
	{
		// Runs on every enable once the model exists, so reopening a menu always restarts the stay
		// motion, with false passed to SetMotion.
		if ( m_created == true )
		{
			// キャラのモーションを待機モーションにする.
			m_charaModel.SetMotion(CharaModel.ECharaMotion.eSTAY, false);
		}
	}

	/// <summary>
	/// モーションセット
	/// </summary>
	public void SetupMotion()
	{
		// モーションを設定
        m_charaModel.SetupMenuMotion(false);
	}

	public void SetMotion( CharaModel.ECharaMotion motion )
	{
		// モーションを設定
		m_charaModel.SetMotion( motion, false );
	}
	
	//パーツ設定
	public void SetupMainWeapon( int id ){
		m_charaModel.SetupMainWeapon( id );
	}
	public void SetupSubWeapon( int id ){
		m_charaModel.SetupSubWeapon( id );
	}
	public void SetupHelm( int id ){
		m_charaModel.SetupHelm( id );
	}
	public void SetupFace( ){
		m_charaModel.SetupFace();
	}
	public void SetupHair( ){
		m_charaModel.SetupHair();
	}

	public void SetWeapon( EEquipmentType type )
	{
		m_charaModel.SetWeapon( type );
	}
	public EEquipmentType GetWeapon()
	{
		return m_charaModel.GetWeapon();
	}

	public void ChangeMotion()
	{
		m_charaModel.SetupMenuMotion(true);
	}

	public void SetCharaID( int charaId )
	{
		m_charaModel.SetCharaID( charaId );
	}
	
	public void SetupBody( int id )
	{
		m_charaModel.SetupBody( id );
	}

	public void RemoveLeftWeapon()
	{
		// Destroys the left-weapon part on the CharaModel.
		m_charaModel.DestroyParts(CharaModel.EParts.eWEAPON_L);
	}

	public void SetLayer( int layer )
	{
		m_charaModel.SetLayer(layer);
	}
}
