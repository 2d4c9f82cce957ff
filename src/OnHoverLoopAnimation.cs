using UnityEngine;

public class OnHoverLoopAnimation : MonoBehaviour 
{
	//アニメーション
	public Animation m_sAnimation = null;

	/// <summary>
	/// 再生
	/// </summary>
    public void Play()
    {
		// Enabled first since Stop leaves the component disabled.
		m_sAnimation.enabled = true;
		m_sAnimation.Play();
    }

	/// <summary>
	/// 停止
	/// </summary>
    public void Stop()
    {
		m_sAnimation.Stop();
		m_sAnimation.enabled = false;
    }
}
