/*
 * When this object is destroyed, unloads the atlas texture and sprite material of every listed
 * sprite that has an atlas; a null list unloads nothing.
 */
using UnityEngine;


public class ReleaseTexture : MonoBehaviour
{
	public	UISprite[]		m_releaseAtlasList	= null;
	public	bool			m_bAutoUnloadDisable;

	void OnDestroy()
	{
		string enName = string.Empty;
		Debug.LogWarning("OnDestroy");
		if( m_releaseAtlasList != null ){
			foreach( UISprite data in m_releaseAtlasList ){
				if( data.atlas ){
					enName += data.atlas.name;
					enName += "\n";
					Resources.UnloadAsset( data.atlas.texture );
					Resources.UnloadAsset( data.atlas.spriteMaterial );
				}
			}
		}
	}

	void Update()
	{	
	}
}
