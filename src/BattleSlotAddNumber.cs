/*
 * Shows a "+value" label for the eSKILL or eGOLG type, taking the label at the index of the enum
 * value and hiding the other one.
 */
using UnityEngine;

public class BattleSlotAddNumber : MonoBehaviour 
{
	public enum EAddType
	{
		eSKILL	= 0,
		eGOLG	= 1,
	}
	
	public UILabel[] m_addNumber;
	
	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
	}

	public void DispAddNumber(EAddType type, int value)
	{
		// Deactivating first and reactivating after the labels change puts the object through a
		// disable and enable cycle on every call, even when it is already shown.
		gameObject.SetActive(false);

		switch(type)
		{
		case EAddType.eSKILL:
			m_addNumber[(int)EAddType.eSKILL].gameObject.SetActive(true);
			m_addNumber[(int)EAddType.eSKILL].text = "+" + value;
			m_addNumber[(int)EAddType.eGOLG].gameObject.SetActive(false);
			break;
		case EAddType.eGOLG:
			m_addNumber[(int)EAddType.eGOLG].gameObject.SetActive(true);
			m_addNumber[(int)EAddType.eGOLG].text = "+" + value;
			m_addNumber[(int)EAddType.eSKILL].gameObject.SetActive(false);
			break;
		}
		
		gameObject.SetActive(true);
	}
	
	public void UnDispAddNumber()
	{
		gameObject.SetActive(false);
	}

}
