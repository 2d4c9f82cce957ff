/*
 * Switches a character icon between two face textures on a frame counter and replays a tween to
 * move it.
 */
using UnityEngine;

public class TutorialIzumiIcon : MonoBehaviour
{
	private enum EFaceType
	{
		eTYPE_A = 0,
		eTYPE_B,
	}

	public Texture2D[] m_izumiTex;
	public UITexture m_texture;
	//	アニメーション
	public UITweener m_tween;
	//	待ち時間
	private float m_wait;
	private EFaceType m_type;

	void Start()
	{
		// Replaces any inspector-assigned array with copies of two textures loaded from Resources.
		m_izumiTex = new Texture2D[2];

		m_izumiTex[0] = (Texture2D)Instantiate(Resources.Load("Tutorial/izumi_00"));
		m_izumiTex[1] = (Texture2D)Instantiate(Resources.Load("Tutorial/izumi_01"));
	}

	void Update()
	{
		// m_wait grows by 0.03 per frame, not per second, so the face swaps about every 35 frames.
		if (m_wait >= 1.0f) 		//　一定時間過ぎたら顔切り替え
		{
			//　タイプを変える
			if (m_type == EFaceType.eTYPE_A)
				m_type = EFaceType.eTYPE_B;
			else
				m_type = EFaceType.eTYPE_A;
			//　画像
			if (m_type == EFaceType.eTYPE_A)
			{
				m_texture.mainTexture = m_izumiTex[0];
			}
			else
			{
				m_texture.mainTexture = m_izumiTex[1];
			}
			m_wait = 0.0f;
		}
		else
			m_wait += 0.03f;
	}
	//	移動開始
	public void MoveIcon()
	{
		// Rewinds first so that the tween plays from its start values.
		m_tween.ResetToBeginning();
		m_tween.PlayForward();
		
		m_tween.ResetToBeginning();
	}
}
