/*
 * Fills a modifier display with its name, an icon and an equip-type sprite, then re-lays the grid
 * that holds that sprite.
 */
using UnityEngine;
using Master;

public class ModifierParam : MonoBehaviour {
	
	public UITexture m_sIcon = null;
	public UISprite m_sArmorIcon = null;
	public UIGrid m_sArmorIconGrid = null;
	public UILabel m_sName = null;
	
	private ModifierInfo m_sInfo;
	
	public void Init(ModifierInfo info)
	{
		m_sInfo = info;
		m_sName.text = info.name;

		// An icon_cn of zero or less falls back to the modifier's own cn.
		AttachAssetBundleTexture.Set( m_sIcon, GameStateManager.GetPlanIconTexturePath( (info.icon_cn > 0)? info.icon_cn:info.cn ) );
		
		string imagesName = UIDefine.GetModifierTypeSpriteName(info.equip_type);
		m_sArmorIcon.spriteName = imagesName;
		m_sArmorIconGrid.Reposition();
	}
}
