using UnityEngine;
using System.Text.RegularExpressions;

/// <summary>
/// One model of the debug equipment viewer's list: the asset's name, and the id its digits make.
/// A tap selects it in the viewer (OnSelect sent up to EquipViewerLocalManager).
/// </summary>
public class EquipViewerLocalListItem : MonoBehaviour
{
	public UILabel	m_sName;

	public int		m_iID = 0;

	public void Init( string assetName )
	{
		m_sName.text = assetName;
		string digits = Regex.Replace( assetName, "[^\\d]", string.Empty );
		if( !int.TryParse( digits, out m_iID ) )
		{
			m_iID = 0;
		}
	}

	void OnClick()
	{
		gameObject.SendMessageUpwards( "OnSelect", this, SendMessageOptions.DontRequireReceiver );
	}
}
