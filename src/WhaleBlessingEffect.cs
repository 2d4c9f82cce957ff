/*
 * Each frame once the animation has stopped, refreshes any WhaleBlessingNow, calls Bllingin on the
 * LauncherManager, then deactivates this object.
 */
using UnityEngine;

public class WhaleBlessingEffect : MonoBehaviour
{
	/**
	 * メンバ変数.
	 */
	public Animation			m_sAnim;

	/**
	 * 更新.
	 */
	private void Update()
	{
		// 再生が終わったので消してみる.
		if (m_sAnim.isPlaying == false)
		{
			WhaleBlessingNow sCompo
					= FindObjectOfType<WhaleBlessingNow>();

			if (null != sCompo)
			{
				sCompo.Init();
			}

			LauncherManager sLauncher
					= FindObjectOfType<LauncherManager>();
			sLauncher.Bllingin();
			gameObject.SetActive(false);
		}
	}
}
