/*
 * Sets the silhouette card shown under a reveal. It loads the texture from Resources by the shadow
 * icon of the equipment type. Equipment shows one star per rarity star; a modifier hides all stars
 * and shows its own shadow object.
 */
using UnityEngine;

// 影用のカード
public class GachaEffect_ShadowCard : MonoBehaviour {
	public UITexture m_card;

	public UnityEngine.GameObject m_goModifierShadow;

	public UISprite[] m_stars = new UISprite[5];

	public void SetParam( int cn ) {
		Master.EquipInfo eq = MasterData.Equip.Find( cn );
		if( eq == null ) {
			return;
		}

		int shadowIcon = UIDefine.GetShadowIcon( eq.type );
		// For example, shadow icon 7 gives "shadow_card_007".
		string path = "Graphics/00_card/tex/shadow_card_" + shadowIcon.ToString( "D3" );
		m_card.mainTexture = Resources.Load( path ) as Texture;

		for( int i = 0; i < m_stars.Length; i++ ) {
			// A null slot ends the method, so the modifier shadow object is not toggled either.
			if( m_stars[i] == null ) {
				return;
			}
			// Slot i shows when i + 1 is at most the star count; 3 stars light the first three.
			m_stars[i].gameObject.SetActive( i + 1 <= GameStateManager.GetRarityStarNum( eq.rarity_cn ) );
		}

		m_goModifierShadow.SetActive( false );
	}

	public void SetModifierParam( int cn ) {
		Master.ModifierInfo eq = MasterData.Modifier.Find( cn );
		if( eq == null ) {
			return;
		}

		// Only the first equip type of the modifier sets the silhouette.
		int shadowIcon = UIDefine.GetShadowIcon( eq.equip_type[0].type );
		string path = "Graphics/00_card/tex/shadow_card_" + shadowIcon.ToString( "D3" );
		m_card.mainTexture = Resources.Load( path ) as Texture;

		for( int i = 0; i < m_stars.Length; i++ ) {
			if( m_stars[i] == null ) {
				return;
			}
			m_stars[i].gameObject.SetActive( false );
		}

		m_goModifierShadow.SetActive( true );
	}
}
