/*
 * Drives one party member's battle HUD panel: name, face icons, level, attack type, life gauge,
 * skill gauge, status-ailment badge and item-target highlighting, all bound to a BattlePlayer by
 * Init. Init must run before the other methods, since most of them read the stored character, and
 * Update polls the ailment badge every frame. Skill charge arrives as an integer in which each 100
 * is one stocked charge. UpdateSkillCharge redraws gains at once and hands losses to Update, which
 * drains the red gauge over half a second. Heal and status-item modes come from BattleMain, and
 * OnCharaBtn routes a tap either to an item use or to BattleMain's selection.
 */
using UnityEngine;
using System.Collections.Generic;

public class BattleCharaInfo : MonoBehaviour
{
	/// <summary>
	/// Panel slot; slot 4 skips name coloring and skill-gauge updates.
	/// </summary>
	public int m_id;
	public UILabel m_nameText;
	public UITexture m_charaIcon;//メイン
	public UITexture m_addCharaIcon;//選択時
	/// <summary>
	/// Seconds a gauge drop takes to animate; UpdateSkillCharge divides the loss by it to get a
	/// per-second rate.
	/// </summary>
	float m_time = 0.5f;
	public UILabel m_skillChargeCount;
	public UISprite m_skillGaugeSprite;
	public UISprite m_skillGaugeRed;
	public GameObject m_emptyGauge;//グレーゲージ
	public GameObject m_skillGaugeEffect;
	public GameObject m_skillEffect;
	public UISprite m_friend;
	public BattleLifeGauge m_lifeGauge;
	BattlePlayer m_chara;//ターゲット
	public TweenPosition m_tweenPos;
	/// <summary>
	/// Set once the raise tween has played on reaching one charge. It is cleared when the gauge
	/// falls below the attack cost, so the tween can play again.
	/// </summary>
	bool m_up = false;
	public GameObject[] m_skillEffectPrefab;
	public GameObject m_effectGaugeUp;//ゲージ溜まったエフェクト
	public UIButton m_healItemBtn;
	public UILabel m_healItemNum;
	BattleMain m_battleMain;

	public TweenColor m_charaColor;
	public UILabel m_lv;
	public UISprite m_atkType;
	/// <summary>
	/// Charge count from the last rising update. Only the rising branch writes it, so the charge
	/// sound plays only when the count climbs above it.
	/// </summary>
	int m_prevChargeCount;
	public UIPlayAnimation m_spAttackButton;
	/// <summary>
	/// Tint targets for the highlight tween. The default is fully transparent and is written
	/// straight to the overlay icon when a highlight ends.
	/// </summary>
	static readonly Color scHealColor = new Color(0.0f, 1.0f, 0.0f, 0.44f);
	static readonly Color scStatusColor = new Color(0.1f, 0.7f, 0.6f, 0.44f);
	static readonly Color scSelectColor = new Color(1.0f, 1.0f, 1.0f, 0.44f);
	static readonly Color scDefaultColor = new Color(0.0f, 0.0f, 0.0f, 0.0f);

	// Use this for initialization
	void Start ()
	{
		m_battleMain = FindObjectOfType<BattleMain>();
		m_prevChargeCount = 0;
	}

	/// <summary>
	/// Skill value from the previous update; the next call compares against it to choose the rising
	/// or falling branch.
	/// </summary>
	float m_nowSkill;
	/// <summary>
	/// Value the drain animation currently shows, moving from the old value toward m_targetSkill.
	/// </summary>
	float m_tmpSkill;
	float m_targetSkill;
	/// <summary>
	/// Negative units per second for the drain.
	/// </summary>
	float m_reduceVal;
	bool m_move = false;

	// Update is called once per frame
	void Update ()
	{
		UpdateStateIcon();

		if(m_move)
		{
			// The drain runs while the shown value is still above the target. Example: going from
			// 250 to 150 gives a rate of -200 per second, so the shown value reaches 150 after 0.5
			// s.
			if(m_targetSkill < m_tmpSkill)
			{
				m_tmpSkill += m_reduceVal * Time.deltaTime;

				float tmp = m_tmpSkill/100.0f;
				float tmp2 = m_targetSkill/100.0f;
				// Whole charges still above the target. While this is positive the main gauge
				// stays empty; once the drain is inside the target's hundred, the gauge shows the
				// target's remainder (150 gives 0.5).
				int tmp3 = ((int)tmp) - ((int)tmp2);
				if(tmp3 > 0)
				{
					m_skillGaugeSprite.fillAmount = 0.0f;
				}
				else
				{
					int gauge = (int)m_targetSkill % 100;
					m_skillGaugeSprite.fillAmount = gauge/100.0f;
				}
				int skillPos = (int)(m_tmpSkill / 100.0f);
				m_skillChargeCount.text = skillPos.ToString ();
				if(skillPos >= 1)
				{
					m_skillChargeCount.gameObject.SetActive (true);
				}
				else
				{
					m_skillChargeCount.gameObject.SetActive (false);
				}
			}
			else
			{
				// Snap to the target so the last frame's step cannot overshoot, then stop
				// animating.
				m_tmpSkill = m_targetSkill;
				m_move = false;
				int skillPos = (int)(m_tmpSkill / 100.0f);
				m_skillChargeCount.text = skillPos.ToString ();
				m_skillChargeCount.gameObject.SetActive (skillPos >= 1);
			}
			// The red gauge always shows the remainder of the animated value, so it drains behind
			// the main gauge.
			int redPos = (int)m_tmpSkill % 100;
			m_skillGaugeRed.fillAmount = redPos/100.0f;

		}
		
	}

	//public function


	public void Init (BattlePlayer chara)
	{ 
		m_nameText.text = chara.m_param.m_name;

		// Name outline color comes from the four-entry scNameColor by slot; slot 4 keeps the
		// prefab's color.
		if (m_id != 4)
		{
			m_nameText.effectColor = scNameColor[m_id];
		}


		//アイコンテクスチャ貼り付け
		string path = "chara_face/btl_icon_chara" + chara.m_param.m_charaId.ToString("D4");
		// The icon path pads the character id to four digits, e.g. 12 gives btl_icon_chara0012.
		AttachAssetBundleTexture.Set( m_charaIcon , path , null , true );

		if(m_addCharaIcon)
		{
			path = "chara_face_white/white_icon_chara" + chara.m_param.m_charaId.ToString("D4");
			AttachAssetBundleTexture.Set( m_addCharaIcon , path , null , true );
		}
		// Reset every skill-gauge display and tracked value so a reused panel starts empty.
		m_skillChargeCount.text = "0";
		m_skillChargeCount.gameObject.SetActive (false);
		m_skillEffect.SetActive (false);
		m_skillGaugeEffect.SetActive (false);
		m_skillGaugeSprite.fillAmount = 0;
		if(m_skillGaugeRed)
		{
			m_skillGaugeRed.fillAmount = 0;
		}
		m_lifeGauge.Init (chara.m_param.m_hp,chara.m_param.m_hp,1);
		m_chara = chara;

		m_lv.text = "LV" + chara.m_param.m_lv.ToString();

		m_nowSkill = 0;
		m_tmpSkill = 0;
		m_targetSkill = 0;

		//攻撃種類表示
		if (m_atkType)
		{
			// The sprite name is the attack type padded to three digits, e.g. 2 gives
			// armortype_icon002. Two-handed characters get _w appended.
			m_atkType.spriteName = string.Concat("armortype_icon",string.Format ("{0:D3}",(int)(chara.m_param.m_atkType)));
			if (chara.m_param.m_handType == EHandType.eBOTH)
			{
				m_atkType.spriteName += "_w";
			}

		}
	}

	//quest_main情報によって1ターン前のにHP戻す場合の処理
	public void SetHpInfo()
	{
		if(m_chara)
		{
			// Rebuilds the life gauge from the character's current m_hp, the same call Init makes.
			m_lifeGauge.Init (m_chara.m_param.m_hp,m_chara.m_param.m_hp,1);
		}
	}

	public void UpdateHp (int hp)
	{ 
		// After the life gauge changes, the heal highlight is re-checked, because reaching or
		// leaving full HP changes whether this character is a heal target.
		m_lifeGauge.Add (hp);
		UpdateHealItemSelect();
	}

	public void UpdateStateIcon ()
	{
		//ステータス異常に関するアイコンアイコン
		if(m_statusObj)
		{
			// Shows the badge when the first ailment appears and hides it once all are gone.
			if (!m_statusObj.activeInHierarchy)
			{//いま表示されていないとき
				if (m_chara.m_statusAilment.Count > 0)
				{//異常が一個でもついていたら
					m_statusObj.SetActive(true);
				}
			}
			else
			{//表示されいてるとき
				if(m_chara.m_statusAilment.Count == 0)
				{//状態異常がついてない時
					m_statusObj.SetActive(false);
				}
			}
			if (m_chara.m_statusAilment.Count >= 1)
			{
				EStatusAilment status = EStatusAilment.eNONE;
				// Picks the ailment with the highest position in scStatusAilmentList; with ePOISON
				// and eSLOW present, ePOISON wins. Ties go to the later entry. An unlisted ailment
				// (index -1) is chosen only when no listed one is present.
				int topState = -1;
				foreach (EStatusAilment stat in m_chara.m_statusAilment)
				{
					int check = scStatusAilmentList.IndexOf(stat);
					if (topState <= check)
					{
						topState = check;
						status = stat;
					}
				}

				if (status == EStatusAilment.eNONE)
				{
					m_statusObj.SetActive(false);
				}
				else
				{
					// The sprite table is indexed by the ailment's enum value, so its order must
					// follow EStatusAilment's numbering.
					m_statusIcon.spriteName = scStatusIconName[(int)status];
				}
			}
		}
	}

	public void UpdateSkillCharge(int skill)
	{
		if (m_id == 4)
		{
			return;
		}
		// Positive means charge was gained and negative means it was lost; an equal value only
		// updates m_nowSkill.
		float result = skill - m_nowSkill;
		if (result > 0)
		{//ゲージ溜まるとき
			// A gain cancels any running drain and redraws at once. Example: 230 gives two
			// charges, with both gauges at 0.3.
			m_move = false;
			int charge = skill / 100;
			int gauge = skill % 100;
			m_skillGaugeSprite.fillAmount = (float)gauge / 100.0f;
			m_skillGaugeRed.fillAmount = (float)gauge / 100.0f;

			m_skillChargeCount.text = charge.ToString();

			if (charge >= 1)
			{//ゲージ一つ以上
				m_skillChargeCount.gameObject.SetActive(true);
				m_skillEffect.SetActive(true);

				//ゲージ溜まった時
				if (!m_up)
				{
					m_tweenPos.ResetToBeginning();
					m_tweenPos.PlayForward();
					m_up = true;
				}
			}
			else
			{
				m_skillEffect.SetActive(false);
				m_skillChargeCount.gameObject.SetActive(false);
			}
			// The sound plays only when the count rose; reaching three plays the max sound
			// instead.
			if (charge - m_prevChargeCount >= 1)
			{//スキルゲージSE
				if (charge == 3)
				{
					Sound_Manager.SE.PlaySE(ESEActKind.eSKILL_CHARGE_MAX, false);
				}
				else
				{
					Sound_Manager.SE.PlaySE(ESEActKind.eSKILL_CHARGE, false);
				}
			}
			m_prevChargeCount = charge;

			// Three charges counts as full: both gauges are filled and the full-gauge effect is
			// shown.
			if (charge == 3)
			{//ゲージ三つ
				m_skillGaugeSprite.fillAmount = 1;
				m_skillGaugeRed.fillAmount = 1;
				m_skillGaugeEffect.SetActive(true);
			}
			else
			{
				m_skillGaugeEffect.SetActive(false);
			}
		}
		else if (result < 0)
		{//ゲージが減るとき
			float past = ((float)m_nowSkill / 100.0f);
			float tmp = ((float)skill / 100.0f);

			float tmp3 = past - tmp;

			int gauge = skill % 100;
			// A drop of 100 or more empties the main gauge at once (250 to 150 gives 1). Smaller
			// drops set it here, and the drain in Update then drives the red gauge.
			if ((int)tmp3 > 0)
			{
				m_skillGaugeSprite.fillAmount = 0.0f;
			}
			else
			{
				m_skillGaugeSprite.fillAmount = skill / 100.0f;
				m_skillGaugeRed.fillAmount = gauge;
			}

			// Start the drain in Update from the old value to the new one over m_time seconds.
			m_reduceVal = result / m_time;
			m_move = true;
			m_tmpSkill = m_nowSkill;
			m_targetSkill = skill;

			//ゲージ不足は落ちる
			if (skill < BattleDefine.scSkillAttackCost)
			{
				// Below the special attack cost, the full-gauge effect goes off. A raised panel is
				// also put back at its lowered height, with its charge effect hidden.
				m_skillGaugeEffect.SetActive(false);
				if (m_up)
				{
					gameObject.transform.localPosition = new Vector3(transform.localPosition.x, -106.0f, transform.localPosition.z);

					m_up = false;
					m_skillEffect.SetActive(false);
				}
			}
		}
		m_nowSkill = skill;
	}

	//スペシャルを有効化
	public void SetSpAttackEnable(bool enable)
	{
		// Turns the animation component on the special attack button on or off.
		m_spAttackButton.enabled = enable;
	}

	public void StartSpAttack()
	{
		if (m_chara)
		{
			// Fires the special attack only with enough charge; otherwise the character shows its
			// empty-gauge feedback.
			if (m_chara.m_param.m_skillCharge >= BattleDefine.scSkillAttackCost)
			{
				m_chara.SetSpAttack();
			}
			else
			{//スキルゲージが足りない時
				m_chara.DispSkillEmpty();
			}
		}
	}

	//スキルゲージがたまった時の演出
	public void SetSkillChargeEffect(int type)
	{//gage-1
		// type selects the effect prefab; the instance is placed on this panel and removed after
		// one second. The gauge-up object stays on until EndSkillText hides it.
		GameObject now = Instantiate(m_skillEffectPrefab[type]) as GameObject;
		now.transform.localPosition = Vector3.zero;
		now.transform.position = transform.position;
		now.transform.localRotation = Quaternion.identity;
		Destroy(now, 1.0f);
		m_effectGaugeUp.SetActive(true);

		UIPlayTween tween = m_effectGaugeUp.GetComponent<UIPlayTween>();
		tween.Play(true);
	}

	//回復アイテム使用
	public void UseHealItem()
	{
		if (m_chara)
		{
			m_chara.UseHealItem();
		}
	}

	//状態異常回復アイテム使用
	public void UseStatusItem()
	{
		if (m_chara)
		{
			m_chara.UseStatusItem();
		}
	}

	//スキルゲージの終わり
	public void EndSkillText()
	{
		m_effectGaugeUp.SetActive(false);
	}

	//ボタン数で対処
	//戦士用の味方状況アイコン
	public GameObject m_statusObj;
	float m_statusChangeWait = 0;
	EStatusAilment m_nowDispStatus = EStatusAilment.eNONE;

	public UISprite m_statusIcon;
	/// <summary>
	/// Ailment display priority, lowest first; UpdateStateIcon shows the last listed one present.
	/// </summary>
	static readonly List<EStatusAilment> scStatusAilmentList = new List<EStatusAilment>()
	{ 
		EStatusAilment.eSLOW,
		EStatusAilment.eSEALED,
		EStatusAilment.eCURSE,
		EStatusAilment.ePOISON,
		EStatusAilment.eBURN,
		EStatusAilment.eDARKNESS,
		EStatusAilment.ePARALYSIS,
		EStatusAilment.eFROZEN,
		EStatusAilment.eSTONE
	};
	/// <summary>
	/// Name outline colors for slots 0 to 3, written as 0 to 255 channel values scaled to 0 to 1.
	/// </summary>
	static readonly Color[] scNameColor = new Color[4]
	{
		new Color(255.0f / 255.0f, 32.0f / 255.0f, 32.0f / 255.0f ),
		new Color(26.0f / 255.0f, 125.0f / 255.0f, 246.0f / 255.0f ),
		new Color(184.0f / 255.0f, 178.0f / 255.0f, 23.0f / 255.0f),
		new Color(232.0f / 255.0f, 122.0f / 255.0f, 251.0f / 255.0f),
	};
	static readonly string[] scStatusIconName = new string[]
	{
		string.Empty,
		"state_B_icon_01",
		"state_B_icon_02",
		"state_B_icon_03",
		"state_B_icon_04",
		"state_B_icon_05",
		"state_B_icon_06",
		"state_B_icon_07",
		"state_B_icon_08",
		"state_B_icon_09",
		"state_B_icon_10",
		"state_B_icon_11",
		"state_B_icon_12",
	};

	//回復アイテム等の選択用
	public void OnCharaBtn()
	{
		// Dead characters ignore taps. In heal mode a full-HP target does nothing, and in status
		// mode a target without ailments does nothing. Only with neither mode active does the tap
		// go to BattleMain's selection.
		if (m_chara.IsDead())
		{//死んでいるキャラの処理
			return;
		}
		if (m_battleMain.IsHealItemSelect() && !m_chara.IsHpMax())
		{//回復ならHPが満タンでないキャラ
			UseHealItem();
		}
		else if (m_battleMain.IsStatusItemSelect() && m_chara.IsAilementStatus())
		{//状態異常回復なら状態異常のキャラ
			UseStatusItem();
		}
		else if (!m_battleMain.IsHealItemSelect() && !m_battleMain.IsStatusItemSelect())
		{
			m_battleMain.OnUISelect(m_chara);
		}
	}

	//回復アイテム選択中
	public void SetHealItemSelect(bool active)
	{
		if (!m_chara)
		{
			return;
		}
		// These checks use the character's own m_id, unlike UpdateSkillCharge, which uses the
		// panel slot.
		if (m_chara.m_id == 4)
		{
			return;
		}
		// With active set and items in stock, a dead or full-HP character is left as it is.
		// Turning the mode off, or having no items, clears the highlight.
		if (active && m_battleMain.HealItem > 0)
		{
			if (!m_chara.IsDead() && !m_chara.IsHpMax())
			{
				m_addCharaIcon.gameObject.SetActive(true);
				m_charaColor.enabled = true;
				m_charaColor.to = scHealColor;
			}
		}
		else
		{
			m_addCharaIcon.gameObject.SetActive(false);
			m_charaColor.enabled = false;
			m_addCharaIcon.color = scDefaultColor;
		}
	}

	public void UpdateHealItemSelect()
	{
		if(m_chara.m_id == 4)
		{
			return;
		}
		// Re-evaluates the highlight while heal mode is on, e.g. after HP changes; outside the
		// mode it does nothing.
		if(m_battleMain.IsHealItemSelect())
		{
			//回復アイテム使用中
			if(m_chara.IsHpMax() || m_battleMain.HealItem <= 0)
			{
				m_addCharaIcon.gameObject.SetActive(false);
				m_charaColor.enabled = false;
				m_addCharaIcon.color = scDefaultColor;
			}
			else if(!m_chara.IsDead() && m_battleMain.HealItem > 0)
			{
				m_addCharaIcon.gameObject.SetActive(true);
				m_charaColor.enabled = true;
				m_charaColor.to = scHealColor;
			}
		}
	}

	//状態異常回復アイテム選択中
	public void SetStatusItemSelect(bool active)
	{
		if (!m_chara)
		{
			return;
		}
		if (m_chara.m_id == 4)
		{
			return;
		}
		// Same rule as the heal version, using status items and the presence of an ailment.
		if (active && m_battleMain.RefreshItem > 0)
		{
			if (m_chara.IsAilementStatus() && !m_chara.IsDead())
			{
				m_addCharaIcon.gameObject.SetActive(true);
				m_charaColor.enabled = true;
				m_charaColor.to = scStatusColor;
			}
		}
		else
		{
			m_addCharaIcon.gameObject.SetActive(false);
			m_charaColor.enabled = false;
			m_addCharaIcon.color = scDefaultColor;
		}
	}

	public void UpdateStatusItemSelect()
	{
		if (m_chara.m_id == 4)
		{
			return;
		}
		// Same re-check for status items: no ailment or no stock clears the highlight.
		if (m_battleMain.IsStatusItemSelect())
		{
			//回復アイテム使用中
			if (!m_chara.IsAilementStatus() || m_battleMain.RefreshItem <= 0)
			{
				m_addCharaIcon.gameObject.SetActive(false);
				m_charaColor.enabled = false;
				m_addCharaIcon.color = scDefaultColor;
			}
			else if (!m_chara.IsDead() && m_battleMain.RefreshItem > 0)
			{
				m_addCharaIcon.gameObject.SetActive(true);
				m_charaColor.enabled = true;
				m_charaColor.to = scStatusColor;
			}
		}
	}

	//グレーゲージ
	public void EmptySkillGauge()
	{
		m_emptyGauge.SetActive(true);
	}

	public void EndEmptySkillGauge()
	{
		m_emptyGauge.SetActive(false);
	}

	/// <summary>
	/// The selection highlight shares the overlay and tween with item targeting, using a white
	/// tint.
	/// </summary>
	public void SetSelect()
	{
		m_addCharaIcon.gameObject.SetActive(true);
		m_charaColor.enabled = true;
		m_charaColor.to = scSelectColor;
	}

	public void UnSetSelect()
	{
		m_addCharaIcon.gameObject.SetActive(false);
		m_charaColor.enabled = false;
		m_addCharaIcon.color = scDefaultColor;
	}

	//フレンドキャラか
	public void SetFriendIcon(EAssistType type)
	{
		// The assist type picks the help mark: NPC gives 03, guest gives 02, and any other type
		// gives 01.
		if (type == EAssistType.eNPC)
		{
			m_friend.spriteName = "mark_help_03";
		}
		else if(type == EAssistType.eGUEST)
		{
			m_friend.spriteName = "mark_help_02";
		}
		else
		{
			m_friend.spriteName = "mark_help_01";
		}
	}

}
