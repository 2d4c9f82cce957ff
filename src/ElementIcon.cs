using UnityEngine;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Element icon of a piece of gear: one element fills the whole icon, two share it in halves
/// (main on the left, sub on the right). With no element the icon shows "none" when DispNone is
/// set, and hides otherwise.
/// </summary>
public class ElementIcon : MonoBehaviour
{
	public UISprite		m_sIcon;				// 属性1つ
	public UISprite		m_sHarfIcon_Left;		// 属性2つ (主)
	public UISprite		m_sHarfIcon_Right;		// 属性2つ (副)
	public GameObject	m_goHarf;

	private bool		m_bDispNone = true;

	/// <summary>
	/// Shows the "none" icon when there is no element.
	/// </summary>
	public bool DispNone
	{
		get { return m_bDispNone; }
		set { m_bDispNone = value; }
	}

	public void InitNone()
	{
		m_goHarf.SetActive( false );
		m_sIcon.spriteName = UIDefine.GetElementIconName( EElement.eNONE );
		m_sIcon.gameObject.SetActive( m_bDispNone );
	}

	/// <summary>
	/// The elements in priority order (main first), each once; elements of eNONE are left out.
	/// </summary>
	public void Init( Master.EquipElement[] elements )
	{
		List<EElement> list = new List<EElement>();
		if( elements != null )
		{
			// OrderBy is stable, so entries of one priority keep their order.
			IEnumerable<Master.EquipElement> sorted = elements.Where( x => x != null ).OrderBy( x => x.no );
			foreach( Master.EquipElement element in sorted )
			{
				EElement e = (EElement)element.cn;
				if( e != EElement.eNONE && !list.Contains( e ) )
				{
					list.Add( e );
				}
			}
		}

		if( list.Count <= 0 )
		{
			InitNone();
			return;
		}
		if( list.Count == 1 )
		{
			m_goHarf.SetActive( false );
			m_sIcon.spriteName = UIDefine.GetElementIconName( list[0] );
			m_sIcon.gameObject.SetActive( true );
			return;
		}
		m_sIcon.gameObject.SetActive( false );
		m_sHarfIcon_Left.spriteName = UIDefine.GetElementIconName( list[0] );
		m_sHarfIcon_Right.spriteName = UIDefine.GetElementIconName( list[1] );
		m_goHarf.SetActive( true );
	}
}
