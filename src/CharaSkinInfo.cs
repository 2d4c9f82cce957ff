using UnityEngine;

/// <summary>
/// 肌の情報: put on a face model; names the skin texture (Resources "Model/Textures/") that the
/// body's skin materials take to match the face.
/// </summary>
public class CharaSkinInfo : MonoBehaviour
{
	public string m_skinTexName;

	public string GetSkinTexName()
	{
		return m_skinTexName;
	}
}
