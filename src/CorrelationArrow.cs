/*
 * Draws and animates a relation arrow with its text label between character nodes. Awake finds the
 * arrow widget and the label among its children by name. Init colours and labels them through the
 * manager unless the open level is hidden. Play sets a small step machine to eSTART and runs
 * Update at once. Update then fades both in and widens the arrow from its minimum to its former
 * width over m_animationSec, ending in eEND. StartAnimation waits each frame until IsPlaying
 * reports eEND.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CorrelationArrow : CorrelationBase
{
	private const string ARROW_NAME = "arrow";//!< 矢印の名前
	private const string LABEL_NAME = "lab_relationship";//!< ラベル名

	public UIWidget m_arrow;//!< 矢印
	public UILabel m_releation;//!< ラベル
	public int m_fowardCharaId;//!< 前に出てくるキャラページのID
	public int m_backCharaId;//!< 後ろに出てくるキャラページのID
	private bool m_isAnimation = false;//!< アニメ中フラグ
	private int m_arrowWidth;//!< 幅
	private float m_animationTimer = 0f;//!< アニメ経過時間
	public bool m_InitCorrelation = false;//!< 初期処理完了フラグ

	/// <summary>
	/// ステップ
	/// </summary>
	private enum EStep
	{
		eSTART,
		ePLAYING,
		eEND,
	}
	/// <summary>
	/// Starts at eEND so Update does nothing until Play is called.
	/// </summary>
	private EStep m_step = EStep.eEND;//!< ステップ

	private float m_animationSec = 0.5f;//!< アニメの時間

	/// <summary>
	/// アイコンの種類を取得
	/// </summary>
	/// <returns>種類</returns>
	public override EType GetIconType()
	{
		return EType.eARROW;
	}

	/// <summary>
	/// Awake
	/// </summary>
	private void Awake()
	{
		Transform obj = Util.FindOfName(gameObject.transform, ARROW_NAME);
		if(obj != null)
		{
			m_arrow = obj.GetComponent<UIWidget>();
		}

		obj = Util.FindOfName(gameObject.transform, LABEL_NAME);
		if(obj != null)
		{
			m_releation = obj.GetComponent<UILabel>();
		}
	}

	/// <summary>
	/// Update
	/// </summary>
	private void Update()
	{
		switch(m_step)
		{
		case EStep.eSTART:
			// The width the widget has at this moment becomes the target, so the arrow should be
			// at full size when Play runs.
			m_arrowWidth = m_arrow.width;
			m_arrow.width = m_arrow.minWidth;
			m_arrow.alpha = 0f;
			m_releation.alpha = 0f;
			TweenAlpha.Begin(m_arrow.gameObject, m_animationSec, 1f);
			TweenAlpha.Begin(m_releation.gameObject, m_animationSec, 1f);
			SetActive(true);
			m_step = EStep.ePLAYING;
			m_animationTimer = 0f;
			Sound_Manager.SE.PlaySE(ESEMenuKind.eROOT_UNLOCK);
			break;
		case EStep.ePLAYING:
			m_animationTimer += Time.deltaTime;
			// Width grows linearly with elapsed time; with 0.5 s, minWidth 10 and target 110,
			// after 0.25 s it is 10 + (int)(2 × 0.25 × 100) = 60.
			m_arrow.width = m_arrow.minWidth + (int)((1f / m_animationSec) * m_animationTimer * (m_arrowWidth - m_arrow.minWidth));
			if(m_arrow.width >= m_arrowWidth)
			{
				// Clamps the last frame's overshoot so the arrow ends exactly at its target.
				m_arrow.width = m_arrowWidth;
				m_step = EStep.eEND;
			}
			break;
		}
	}

	/// <summary>
	/// 初期化
	/// </summary>
	/// <param name="active">有効フラグ</param>
	/// <param name="manager">相関マネージャ</param>
	/// <param name="level">開放レベル</param>
	/// <param name="text">ラベル文字</param>
	/// <param name="color">色</param>
	public override void Init(bool active, CorrelationManager manager, int level, string text = "", int color = 0)
	{
		switch((EOpenLevel)level)
		{
		case EOpenLevel.eHIDDEN:
			active = false;
			break;
		default:
			// A colour of zero or less keeps the colours already set on the widgets.
			if(color > 0)
			{
				m_arrow.color = manager.GetColorArrow(color, level);
				m_releation.color = manager.GetColorText(color);
				m_releation.effectColor = manager.GetEffectColorText(color);
			}
			if(text != null)
			{
				m_releation.text = text;
			}
			break;
		}

		base.Init(active, manager, level);
	}

	/// <summary>
	/// 開始
	/// </summary>
	public void Play()
	{
		gameObject.SetActive(true);
		m_step = EStep.eSTART;
		// Runs the eSTART setup in this same call, so the arrow is shrunk and transparent before
		// the next frame rather than showing at full size.
		Update();
	}

	/// <summary>
	/// アニメ開始
	/// </summary>
	public override IEnumerator StartAnimation()
	{
		Play();

		while(IsPlaying())
		{
			yield return 1;
		}
	}

	/// <summary>
	/// 移動アニメを行うGameObject
	/// </summary>
	/// <returns>GameObject</returns>
	public override GameObject GetMoveTarget()
	{
		return m_releation.gameObject;
	}

	/// <summary>
	/// アクティブ状態変更
	/// </summary>
	/// <param name="enable">true:アクティブ / false:非アクティブ</param>
	public void SetActive(bool enable)
	{
		gameObject.SetActive(enable);
	}

	/// <summary>
	/// 経路のアニメ中か
	/// </summary>
	/// <returns>true:アニメ中 / false:アニメ停止中</returns>
	public bool IsPlaying()
	{
		if(m_step == EStep.eEND)
		{
			return false;
		}

		return true;
	}
}
