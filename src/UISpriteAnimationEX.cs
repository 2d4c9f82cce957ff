/*
 * Cycles a UISprite through the atlas sprites whose names start with a prefix, sorted by name,
 * changing frame each time the accumulated frame time reaches the change interval. Start builds
 * the list once and shows the first frame. Update advances and wraps the index. Without looping,
 * it stops on the wrap and leaves the last frame shown.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// カット数が可変なアニメ用
/// アトラス内の"SpriteNamePrefix"でフィルター
/// </summary>
[RequireComponent(typeof(UISprite))]
public class UISpriteAnimationEX : MonoBehaviour
{
	public float m_fChangeTime = 0.5f;							// カット切り替え時間
	public string m_sSpriteNamePrefix = string.Empty;			// 使用するスプライト抽出用
	public bool m_bLoop = true;									// ループするか

	List<string> m_vSpriteNameList = new List<string>();	// スプライトフィルタリング格納用
	UISprite m_sSprite;										// 自分のUISprite
	float m_fWaitTime = 0f;									// カット切り替え時間計測用
	int m_iIndex = 0;										// 現在のスプライト添え字
	bool m_bExec = false;									// 実行中か

	/// <summary>
	/// カットリスト作成
	/// </summary>
	private void Start()
	{
		MakeSpriteList();
	}

	/// <summary>
	/// スプライト名リスト作成
	/// </summary>
	private void MakeSpriteList()
	{
		m_iIndex = 0;
		m_vSpriteNameList.Clear();

		// 未設定ならスタート時に取得
		if (null == m_sSprite)
		{
			m_sSprite = this.gameObject.GetComponent<UISprite>();
		}

		// スプライトとアトラスは必須、未設定なら何もしない
		if (null != m_sSprite && null != m_sSprite.atlas)
		{
			var vSpriteList = m_sSprite.atlas.spriteList;

			for (int i = 0; i < vSpriteList.Count; ++i)
			{
				var res = vSpriteList[i];
				// An empty prefix takes every sprite in the atlas.
				if (string.IsNullOrEmpty( m_sSpriteNamePrefix ) || res.name.StartsWith( m_sSpriteNamePrefix ) )
				{
					m_vSpriteNameList.Add( res.name );
				}
			}

			// The order follows string sorting, so frame10 comes before frame2 unless the numbers
			// are zero-padded.
			m_vSpriteNameList.Sort();

			// 始めの初期化
			if (0 < m_vSpriteNameList.Count)
			{
				m_sSprite.spriteName = m_vSpriteNameList[m_iIndex];
				m_sSprite.MakePixelPerfect();
			}
		}

		m_bExec = true;
	}

	/// <summary>
	/// ｺﾏ送り
	/// </summary>
	private void Update()
	{
		if (!m_bExec || 0 >= m_vSpriteNameList.Count)
		{
			return;
		}

		m_fWaitTime = m_fWaitTime + Time.deltaTime;

		if (m_fChangeTime <= m_fWaitTime)
		{
			// With 3 frames the index goes 1, 2, 0; getting back to 0 is how a finished pass is
			// detected.
			m_iIndex = ++m_iIndex % m_vSpriteNameList.Count;

			// ループはしない & 巻き戻ったら停止
			if (!m_bLoop &&  m_iIndex == 0)
			{
				m_bExec = false;
			}
			else
			{
				m_sSprite.spriteName = m_vSpriteNameList[m_iIndex];
				m_sSprite.MakePixelPerfect();

				m_fWaitTime = 0;
			}
		}
	}
}
