/*
 * Holds the icon sprite for an acquired item display.
 */
using UnityEngine;

public class GachaGetItemInfo : MonoBehaviour
{
	public UISprite m_sIcon;
}
