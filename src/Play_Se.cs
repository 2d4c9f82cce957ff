/*
 * Plays the assigned clip through the shared SE player when the object receives an OnClick
 * message; with no clip set it does nothing.
 */
using UnityEngine;

//////////////////////////////////////////////////////////////////////////////////////////////////////
// SE再生
//////////////////////////////////////////////////////////////////////////////////////////////////////
[ExecuteInEditMode]
public class Play_Se : MonoBehaviour {
	public AudioClip m_sAudioClip = null;
    

	void OnClick()
	{
		if(null != m_sAudioClip)
		{
            Sound_Manager.SE.Play(m_sAudioClip, false, 0f);
		}
	}
}
