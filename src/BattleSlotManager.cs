/*
 * Runs the three-reel battle slot. StartSlot resets the reels and plays the group 0 tweens, and
 * Update then watches the BattleSlotScroll reels, plays the match effects and force-stops the
 * reels after m_forceSkip seconds. Once all reels end it waits 1.5 seconds, and EndSlot then plays
 * the group 1 tweens and restores the main battle state. After one more second ResultSlot adds
 * skill charge and hides the slot. m_slotStatus keeps each reel's decided index and add value, and
 * UpdateAddNumber revises these as matching reels stop.
 */
using UnityEngine;

public class BattleSlotManager : MonoBehaviour 
{
	private enum EStep
	{
		eSTART,
		eEXEC,
		eWAIT,
		eRESULT,
		eEND,
	}

	/// <summary>
	/// Per-reel record filled by DecideSlotItem: the stopped item, its index (-1 after Reset),
	/// whether the reel is decided and its charge add value.
	/// </summary>
	public struct SSlotStatus
	{
		public BattleSlotItem slotItem;
		public int charaId;
		public bool bDecide;
		public int value;
	};
  
	//タイルスクロール
	public BattleSlotScroll[]		m_slotScroll;
	//バトル彼ｊ面
	public BattleMain		m_battleMain;
    //動的
	public TweenPosition[]	m_tweenPos;
	//見え方
	public TweenAlpha[]		m_tweenAlpha;
	//スロット終了
	public bool				m_exec;

	/// <summary>
	/// Once set, Update runs no more pair-match checks for this spin.
	/// </summary>
	private bool			m_effect;
	/// <summary>
	/// Keeps the three-of-a-kind effect from spawning more than once per spin.
	/// </summary>
	private bool			m_allEffect;
	public GameObject		m_allEffectPrefab;
	
	private GameObject		m_loopSound;

	/// <summary>
	/// Seconds in eEXEC before every reel is forced to stop; Reset clears m_forceSkipTime.
	/// </summary>
	public float			m_forceSkip;
	private float			m_forceSkipTime;
	public GameObject		m_warningDir;

	EStep					m_step;

	float					m_wait;

	void Update()
	{
		switch(m_step)
		{
		case EStep.eSTART:
			break;
		case EStep.eEXEC:
			// Once the limit is reached, StopAll is called every frame until the reels end.
			if (m_forceSkipTime >= m_forceSkip)
			{
				StopAll();
			}
			else
			{
				m_forceSkipTime += Time.deltaTime;
			}
			if (IsSlotScrollEnd())
			{
				// The looping reel sound started by StartSlot is destroyed once all reels have
				// ended.
				if (m_loopSound)
				{
					Destroy(m_loopSound);
					m_loopSound = null;
				}
				
				if (m_slotScroll[0].IsEnd() && m_slotScroll[1].IsEnd() && m_slotScroll[2].IsEnd())
				{
					int[] slotNo = new int[3];
					
					for(int i=0; i<3; i++)
					{
						BattleSlotItem item = m_slotScroll[i].GetSlotCenterItem();
						slotNo[i] = item.GetCharaNo();
					}
					
					// Three of a kind needs all three indices to be equal and non-negative, so
					// three negative ids never count.
					if (slotNo[0] == slotNo[1] && slotNo[0] >= 0 && slotNo[1] == slotNo[2])
					{
						m_slotScroll[0].StartEffectUI();
						m_slotScroll[1].StartEffectUI();
						m_slotScroll[2].StartEffectUI();
						
						if (!m_allEffect)
						{
							GameObject obj = (GameObject)Instantiate(m_allEffectPrefab);
							obj.transform.localPosition = Vector3.zero;
							obj.transform.position = new Vector3(0.0f, 0.5f, 0.0f);
							obj.transform.localRotation = Quaternion.Euler(new Vector3(0, 90, 0));
							Destroy(obj, 1.0f);
							m_allEffect = true;
							
							Sound_Manager.SE.PlaySE(ESEBattleKind.eSLOT_SKILL_L);
						}

					}
				}
				
				// eWAIT is entered whether or not all three reels matched.
				m_step = EStep.eWAIT;
			}
			else if (!m_effect)
			{
				int[] slotNo = new int[3];
				
				for(int i=0; i<3; i++)
				{
					BattleSlotItem item = m_slotScroll[i].GetSlotCenterItem();
					slotNo[i] = item.GetCharaNo();
				}
				// While some reels still move, any two stopped reels with the same non-negative
				// index play the short effect; several pairs can fire in the same frame before
				// m_effect stops the checks.
				if (m_slotScroll[0].IsEnd() && m_slotScroll[1].IsEnd() && slotNo[0] == slotNo[1] && slotNo[0] >= 0)
				{
					m_slotScroll[0].StartEffectUI();
					m_slotScroll[1].StartEffectUI();

					Sound_Manager.SE.PlaySE(ESEBattleKind.eSLOT_SKILL_S);
					
					m_effect = true;
				}
				if (m_slotScroll[0].IsEnd() && m_slotScroll[2].IsEnd() && slotNo[0] == slotNo[2] && slotNo[0] >= 0)
				{
					m_slotScroll[0].StartEffectUI();
					m_slotScroll[2].StartEffectUI();

					Sound_Manager.SE.PlaySE(ESEBattleKind.eSLOT_SKILL_S);

					m_effect = true;
				}
				if (m_slotScroll[1].IsEnd() && m_slotScroll[2].IsEnd() && slotNo[1] == slotNo[2] && slotNo[1] >= 0)
				{
					m_slotScroll[1].StartEffectUI();
					m_slotScroll[2].StartEffectUI();

					Sound_Manager.SE.PlaySE(ESEBattleKind.eSLOT_SKILL_S);

					m_effect = true;
				}
				
			}
			break;
		case EStep.eWAIT:
			if (m_wait >= 1.5f)
			{
				// Reset before EndSlot so that eRESULT counts its own second from 0.
				m_wait = 0.0f;
				EndSlot();
			}
			else
			{
				m_wait += Time.deltaTime;
			}
			break;
		case EStep.eRESULT:
			if (m_wait >= 1.0f)
			{
				ResultSlot();
			}
			else
			{
				m_wait += Time.deltaTime;
			}
			break;
		case EStep.eEND:
			break;
		}
	}

	//すべてのストップ
	public void	StopAll()
	{
		foreach(BattleSlotScroll scroll in m_slotScroll)
		{
			scroll.StopSlot();
		}
	}

	//リセット
	public void Reset()
	{
		m_forceSkipTime = 0;

		foreach(BattleSlotScroll scroll in m_slotScroll)
		{
			scroll.Reset();
		}
		
		for(int i=0; i<BattleSlotScroll.scMaxSlotView; i++)
		{
			// Clearing these lets UpdateAddNumber count only the reels decided in this spin.
			m_slotStatus[i].bDecide = false;
			m_slotStatus[i].charaId = -1;
		}
	}
	
	//終了
	public bool	IsSlotScrollEnd()
	{
		foreach(BattleSlotScroll scroll in m_slotScroll)
		{
			if (scroll.IsEnd() == false)
				return false;
		}
		return true;
	}

	//スロットスタート
	public void StartSlot()
	{
		m_effect = false;
		m_allEffect = false;
		
		m_battleMain.SetState(BattleMain.EState.eSLOT);

		Reset();

		// Activated before GetComponentsInChildren, which skips inactive objects by default.
		gameObject.SetActive(true);

		m_tweenPos = GetComponentsInChildren<TweenPosition>();
		m_tweenAlpha = GetComponentsInChildren<TweenAlpha>();

		foreach(TweenPosition p in m_tweenPos)
		{
			// Tween groups: 0 plays on start, 1 in EndSlot and 2 in QuakeSlot.
			if (p.tweenGroup != 0)
				continue;
			p.ResetToBeginning();
			p.PlayForward();
			p.ResetToBeginning();
		}

		foreach(TweenAlpha a in m_tweenAlpha)
		{
			if (a.tweenGroup != 0)
				continue;
			a.ResetToBeginning();
			a.PlayForward();
			a.ResetToBeginning();
		}

		m_exec = true;

		m_step = EStep.eEXEC;

		m_wait = 0;

		// The handle is kept so Update can destroy the loop once all reels end.
		m_loopSound = Sound_Manager.SE.PlaySE(ESEBattleKind.eSLOT_MOVE, true);

		Sound_Manager.SE.PlaySE(ESEBattleKind.eWOOD_WINDOW_OPEN);

		// ボス来るぞ
		m_warningDir.SetActive(true);
        Sound_Manager.SE.PlaySE(ESEBattleKind.eBOSS_ENTRY);
	}

	//エンド
	public void EndSlot()
	{
		// Update calls ResultSlot once m_wait reaches one second in this step.
		m_step = EStep.eRESULT;

		foreach(TweenPosition p in m_tweenPos)
		{
			if (p.tweenGroup != 1)
				continue;
			p.PlayForward();
			p.ResetToBeginning();
			p.PlayForward();
		}

		foreach(TweenAlpha a in m_tweenAlpha)
		{
			if (a.tweenGroup != 1)
				continue;
			a.PlayForward();
			a.ResetToBeginning();
			a.PlayForward();
		}

		for(int i=0; i<3; i++)
		{
			m_slotScroll[i].CreateEffect();
		}

		m_battleMain.SetState(BattleMain.EState.eMAIN);

		m_exec = false;

		// ボス来るぞ、消す
		m_warningDir.SetActive(false);
		Sound_Manager.SE.PlaySE(ESEBattleKind.eWOOD_WINDOW_CLOSE);
	}

	void ResultSlot()
	{
		m_step = EStep.eEND;

		BattlePlayer[] slotChara = new BattlePlayer[3];

		for(int i=0; i<3; i++)
		{
			BattleSlotItem item = m_slotScroll[i].GetSlotCenterItem();
			slotChara[i] = item.GetCharaInfo();
		}

		bool bAllGet = false;

		// All three reels must hold players with the same GetCharaId; miss cells carry no player.
		if (slotChara[0] != null && slotChara[1] != null && slotChara[2] != null && 
		    slotChara[0].GetCharaId() == slotChara[1].GetCharaId() && slotChara[1].GetCharaId() == slotChara[2].GetCharaId())
		{
			bAllGet = true;
		}

		// Count of reels per player m_id, which must be below 6; it later sets the level of each
		// player's charge effect.
		int[] gaugeUpNoEffect = new int[6];

		//ゲージの増加
		if (bAllGet)
		{
			slotChara[0].AddSkillCharge(BattleDefine.scSkillGaugeAddSlotAll);
			// A full match sets the count to scMaxSlotView, so the effect level becomes
			// scMaxSlotView − 1.
			gaugeUpNoEffect[slotChara[0].m_id] = BattleSlotScroll.scMaxSlotView;
		}
		else
		{
			// slotChara has three entries, so this loop relies on scMaxSlotView being at most
			// three; for reels showing A, A and B, A is charged twice with its reel values and B
			// once.
			for (int i = 0; i < BattleSlotScroll.scMaxSlotView; i++)
			{
				if (slotChara[i])
				{
					slotChara[i].AddSkillCharge(m_slotStatus[i].value);
					++gaugeUpNoEffect[slotChara[i].m_id];
				}
			}
		}

		for (int i = 0; i < BattleSlotScroll.scMaxSlotView; i++)
		{
			if (slotChara[i] && gaugeUpNoEffect[slotChara[i].m_id] > 0)
			{
				// The effect level is the count minus one and is set once per reel; with A, A and
				// B, A's effect is set twice with 1 and B's once with 0.
				slotChara[i].m_charaInfo.SetSkillChargeEffect(gaugeUpNoEffect[slotChara[i].m_id] - 1);
			}
		}

		gameObject.SetActive(false);
	}

	public void OnOutAnimation()
	{
	}

	public bool	IsSlot()
	{
		return m_exec;
	}

	//キャラ情報セット
	public SSlotStatus[] m_slotStatus = new SSlotStatus[BattleSlotScroll.scMaxSlotView];
	
	public void DecideSlotItem(int slotId, BattleSlotItem slotItem, int value)
	{
		// Records the stopped item and shows its add value on that reel.
		m_slotStatus[slotId].charaId = slotItem.GetCharaNo();
		m_slotStatus[slotId].bDecide = true;
		m_slotStatus[slotId].slotItem = slotItem;
		m_slotStatus[slotId].value = value;

		m_slotScroll[slotId].DispAddNumber(slotItem, value);
	}
	
	//スロットビュー毎の情報更新	
	public void UpdateSlotItem(int slotId, int value)
	{
		m_slotStatus[slotId].value = value;
	}
	
	//スロットと、キャラの加算値の更新
	public void UpdateAddNumber(int slotId, BattleSlotItem slotItem)
	{
		int addCount = 0;
		
		int id = slotItem.GetCharaNo();
		
		// Miss cells keep the miss table and skip counting, so they always take index 0.
		int[] checkValue = BattleDefine.scSlotMissAddValue;
		
		// 変更チェック
		if (id != BattleSlotItem.scMissId)
		{
			if (id == BattleSlotItem.scGolgId)
			{
				checkValue = BattleDefine.scSlotGolgAddValue;
			}
			else
			{
				checkValue = BattleDefine.scSlotSkillAddValue;
			}
			
			// addCount is the number of other decided reels with the same index; reels 0 and 1 on
			// index 2 and reel 2 stopping on 2 give addCount 2.
			for (int i = 0; i < BattleSlotScroll.scMaxSlotView; ++i)
			{
				if (i == slotId)
				{
					continue;
				}
				
				if (m_slotStatus[i].charaId == id)
				{
					++addCount;
				}
			}
			
			// Every matching reel is set to the same checkValue[addCount], so earlier reels show
			// the larger value as more matches stop; each table needs at least scMaxSlotView
			// entries.
			for (int i = 0; i < BattleSlotScroll.scMaxSlotView; ++i)
			{
				if (i == slotId)
				{
					continue;
				}
				
				if (m_slotStatus[i].charaId == id)
				{
					UpdateSlotItem(i, checkValue[addCount]);
					m_slotScroll[i].DispAddNumber(m_slotStatus[i].slotItem, checkValue[addCount]);
				}
			}
		}
		
		DecideSlotItem(slotId, slotItem, checkValue[addCount]);
	}

	public void QuakeSlot()
	{
		// Replays the group 2 tweens from the list collected by StartSlot.
		foreach(TweenPosition p in m_tweenPos)
		{
			if (p.tweenGroup != 2)
				continue;
			p.ResetToBeginning();
			p.PlayForward();
			p.ResetToBeginning();
		}
	}
}
