using UnityEngine;

/// <summary>
/// One notice banner of the launcher: the banner picture from its URL.
/// </summary>
public class Launcher_InfoBanner : MonoBehaviour
{
	public UITexture	m_sTexture;

	public void Init( NoticeInfo notice )
	{
		AttachAssetBundleTexture.Set( m_sTexture, notice.asset_url );
	}
}
