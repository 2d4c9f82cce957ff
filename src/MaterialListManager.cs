/*
 * On Start, fills the assigned material window with GetMaterialList(false, false); Awake and
 * OnSelectItem are empty.
 */
using UnityEngine;

public class MaterialListManager : MonoBehaviour
{

	public MaterialListWindow m_materialWindow;

	void Awake()
	{
	}
	
	void Start()
	{
		m_materialWindow.CreateItemList( MaterialListWindow.GetMaterialList( false, false ) );
	}

	void OnSelectItem( MaterialIcon selectItem )
	{
	}
}
