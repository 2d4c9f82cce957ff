/*
 * Drives the mix effect scene. It picks which effect object is active, arranges up to ten slot
 * objects on an ellipse, and sets textures on the slots or on the modifier. SetEffect decides
 * whether the ring of slots or the single modifier object is visible. SetTextures and SetMaterials
 * fill the ring with card textures or material particles, and each slot shows only its card child
 * or only its material child. SetModifier just assigns the modifier's texture.
 */
using UnityEngine;

[System.Serializable]
public class EquipMixDir : MonoBehaviour {
  public enum EEffectType {
    eMIX = 0,
    eOVER,
    eEVOL,
    eCREATOR,
    eEVOL_AROUSAL, // 覚醒と造形のコンビネーション演出
    
    eMAX,
  }

  /// <summary>
  /// These are child names looked up under each slot object.
  /// </summary>
  private const string cardObjName = "card_s";
  private const string cardTexName = "card_texture";
  private const string materialObjName = "material";
  private const string materialTexName = "material_particle";
  
  public Animation m_animation;
  /// <summary>
  /// Ten slots by default. Slots beyond the number of textures passed in are hidden.
  /// </summary>
  public GameObject[] m_mixList = new GameObject[ 10 ];
  public GameObject m_mixListRoot;
  public GameObject[] m_effectList = new GameObject[ (int)EEffectType.eMAX ];
  
  public GameObject m_modifier;
  public MeshRenderer m_modifierTexture;
  
  public UIAtlas m_atlasMaterial;
  
  public MeshRenderer m_cardTexture;
  
  public void SetEffect( EEffectType eEffectType ) {
    // すべてのエフェクトオブジェクトにエフェクトをセットする
    for( int i = 0; i < m_effectList.Length; i++ ) {
      // Exactly the effect whose index matches the type stays active.
      m_effectList[i].SetActive( ( i == (int)eEffectType ) );
    }

    switch( eEffectType ) {
    case EEffectType.eMIX:
    case EEffectType.eOVER:
    case EEffectType.eEVOL:
    case EEffectType.eEVOL_AROUSAL:
      // Every type except eCREATOR uses the ring of slots and hides the modifier.
      m_mixListRoot.gameObject.SetActive( true );
      m_modifier.gameObject.SetActive( false );
      break;
    case EEffectType.eCREATOR:
      m_mixListRoot.gameObject.SetActive( false );
      m_modifier.gameObject.SetActive( true );
      break;
    }
  }
  
  // エフェクトの背景にテクスチャショーケースを差し込む
  private void SetTexture( Texture tex, GameObject obj ) {
    Transform card = obj.transform.FindChild( cardObjName );
    Transform material = obj.transform.FindChild( materialObjName );
    Transform card_texture = card.FindChild( cardTexName );
    // A slot without the expected children is left unchanged.
    if( card == null || material == null || card_texture == null ) {
      return;
    }
    
    // カードを有効にして、素材を無効にする
    card.gameObject.SetActive( true );
    material.gameObject.SetActive( false );
    
    MeshRenderer mat = card_texture.gameObject.GetComponent<MeshRenderer>();
    if( mat == null ) {
      return;
    }
    // The card mesh shows the given texture.
    mat.material.mainTexture = tex;  
  }
  
  // 円形上に生成するはしご
  public void SetTextures( Texture[] texs ) {
    // 見やすいように等間隔に開ける＝均等に割った長さを半分にしたやつを基準にその倍数で配置してく
    float digit = ( Mathf.PI * 2 ) / texs.Length;
    // Slots are spaced 2π/n apart, starting half a step in. For example, 4 textures give angles of
    // 45°, 135°, 225° and 315°.
    float offSet = ( digit ) / 2;
    
    if( texs.Length == 10 ) {
      // With 10 slots the start becomes π, so the first slot lands at x 0, z −distance.
      offSet = Mathf.PI; // digit * 5 と等価
    }
     
    // positionがLocalPositionなので確保しておいたもの
    float distance = m_mixList[0].transform.localPosition.magnitude;
    for( int i = 0; i < m_mixList.Length; i++ ) {
      if( i < texs.Length ) {
        SetTexture( texs[i], m_mixList[i] );
        m_mixList[i].SetActive( true );
        
        // rotationの処理だと生成される前の値を使ってる？見たいでうまく出来なかった
        m_mixList[i].transform.localPosition = new Vector3( distance * ( Mathf.Sin( offSet + ( digit * i ) ) ) * 1.2f,
                                                            m_mixList[i].transform.localPosition.y,
                                                            distance * ( Mathf.Cos( offSet + ( digit * i ) ) ) );
      }
      else {
        // Unused slots are hidden but keep their position.
        m_mixList[i].SetActive( false );
      }
    }
  }
   
  private void SetMaterial( Texture tex, GameObject obj ) {
    Transform card = obj.transform.FindChild( cardObjName );
    Transform material = obj.transform.FindChild( materialObjName );
    Transform material_particle = material.FindChild( materialTexName );
    // A slot without the expected children is left unchanged.
    if( card == null || material == null || material_particle == null ) {
      return;
    }
    
    // カードを無効にして、素材を有効にする

    card.gameObject.SetActive( false );
    material.gameObject.SetActive( true );
    
    ParticleSystem particleSystem = material_particle.gameObject.GetComponent<ParticleSystem>();
    if( particleSystem == null ) {
      return;
    }
    // The texture goes to the particle renderer's material instead of a mesh.
    particleSystem.renderer.material.mainTexture = tex;  
  }
  
  public void SetMaterials( Texture[] texList ) {
    // Same elliptical layout as SetTextures, including the special start angle for 10 slots.
    float digit = ( Mathf.PI * 2 ) / texList.Length;
    float offSet = ( digit ) / 2;
    
    if( texList.Length == 10 ) {
      offSet = Mathf.PI; // digit * 5 と等価
    }

    float distance = m_mixList[0].transform.localPosition.magnitude;
    for( int i = 0; i < m_mixList.Length; i++ ) {
      if( i < texList.Length ) {
        SetMaterial( texList[i], m_mixList[i] );
        m_mixList[i].SetActive( true );
        
        m_mixList[i].transform.localPosition = new Vector3( distance * ( Mathf.Sin( offSet + ( digit * i ) ) ) * 1.2f,
                                                            m_mixList[i].transform.localPosition.y,
                                                            distance * ( Mathf.Cos( offSet + ( digit * i ) ) ) );
      }
      else {
        m_mixList[i].SetActive( false );
      }
    }
  }

  public void SetModifier( Texture tex ) {
    // Only the texture changes. Visibility is set by SetEffect with eCREATOR.
    m_modifierTexture.material.mainTexture = tex;
  }
}
