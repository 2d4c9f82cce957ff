/*
 * Runs the gacha result sequence as a state machine advanced in Update. Init is accepted only when
 * idle. It reads the get response, dismisses the launcher, loads the gacha effect and resets the
 * whale shop's buy state. Update then hides the UI and starts the effect, waits for it to end and
 * shows unlock popups. After the popup callback it restores the launcher and UI and returns to
 * idle.
 */
using UnityEngine;
using System.Collections.Generic;

/**
 * ガチャのエフェクト全体の管理.
 */
public class WhaleCardEffetcManager : MonoBehaviour
{
	/**
	 * 定数
	 */
	private enum EStep
	{
		eNONE,
		eINIT,
		ePOPUP,
		ePOPUP_WAIT,
		eCARD,
	};

	[SerializeField]
	public AnimationController	m_sAllUI;
	public GachaEffectManager	m_sGetEffect;

	/**
	 * メンバ変数.
	 */
	private ResponseGet		m_sGetInfo;

	private EStep				m_eStep	= EStep.eNONE;

	private LauncherManager	m_sLauncher;

	/**
	 * 実行中か.
	 */
	public bool IsExec
	{
		get
		{
			return m_eStep != EStep.eNONE;
		}
	}

	// 初期設定.
	public void Init()
	{
		if (EStep.eNONE != m_eStep)
		{
			return;
		}

		m_sGetInfo		= GameStateManager.ResData.get;
		m_sLauncher		= FindObjectOfType<LauncherManager>();
		if (null != m_sLauncher)
		{
			m_sLauncher.Dismiss();
		}

		m_sGetEffect.Set(m_sGetInfo.equip, m_sGetInfo.modifier, GameStateManager.GetPresentEquipList(), GameStateManager.GetPresentModifierList());
		m_eStep			= EStep.eINIT;

		WhaleManager	sManager	= FindObjectOfType<WhaleManager>();

		// 購入可能状態にしておく.
		sManager.ResetBuyState();
	}
	
	/**
	 * 更新.
	 */
	private void Update()
	{
		// 演出続く.
		switch(m_eStep)
		{
		case EStep.eINIT:
			m_sAllUI.PlayOutAnimation();
			m_sGetEffect.PlayStart(true, true);
			m_eStep	= EStep.ePOPUP;
			break;
			
		case EStep.ePOPUP:
			// 終わるのを待つ.
			
			if (m_sGetEffect.IsEnd())
			{
				// 各種ポップアップ処理へ.
				List<int> items = m_sGetEffect.IgnoreUnlock;
				List<string> lists
					= UnlockManager.FindUnlockMessagesByGetItemList(
						m_sGetInfo.item,
						ref items
						);
				// The step is set to waiting before the popups are created, so if the callback
				// fires at once its switch to eCARD is not overwritten.
				m_eStep = EStep.ePOPUP_WAIT;
				PopupManager.CreateByList(
					lists.ToArray(),
					delegate ()
					{
						m_eStep = EStep.eCARD;
					});
			}
			
			break;
			
		case EStep.ePOPUP_WAIT:
			// ポップアップ処理待ち.
			break;
			
		case EStep.eCARD:
			if (null != m_sLauncher)
			{
				m_sLauncher.Bllingin();
			}

			m_sAllUI.PlayInAnimation();
			m_sGetEffect.gameObject.SetActive(false);
			m_eStep			= EStep.eNONE;
			break;
		}
	}
}
