/*
 * Shows one character node of the correlation view: face texture, name, area, friendship level,
 * quest badge and new mark. InitOnce runs a single time, from Awake or the first Init, to collect
 * the Animation clip names and look up the character's master and player data. Init then fills in
 * the face and texts by open level and, when active, refreshes the badge before passing the final
 * active flag to the base. StartAnimation reveals the node as open and plays one of the first two
 * clips, chosen by IsLv1. It then hides m_animeEndDisableList and refreshes the badge. Taps are
 * forwarded to the manager.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class CorrelationIcon : CorrelationBase
{
	private const string CHARA_ICON_SPRITE_FORMAT = "";

	public UITexture m_charaIcon;//!< おフェイス
	public UIButton m_button;//!< ボタン
	public UILabel m_areaName;//!< エリア名
	public UILabel m_charaName;//!< キャラ名
	public Animation m_animation;//!< アニメ
	public UnityEngine.GameObject[] m_animeEndDisableList;//!< アニメが終了したら非表示にするオブジェクトのリスト
	public FriendryIcon m_friendry;//!< 絆レベル表示
	public Badge m_badge;//!< バッジ
	public UISprite m_new;//!< new

	public List<string> m_animationNames = new List<string>();

	private Master.CharaInfo m_charaMaster;
	private CharaInfo m_charaInfo;
	private int m_level;
	private bool m_endInit;

	// 初期処理が完了したか
	public bool m_InitCorrelation = false;

	public override EType GetIconType()
	{
		return EType.eICON;
	}

	private void InitOnce()
	{
		if(m_endInit)
			return;
		m_endInit = true;

		// Clip names are stored in the order the Animation component enumerates them;
		// StartAnimation uses indices 0 and 1.
		foreach(AnimationState state in m_animation)
		{
			m_animationNames.Add(state.name);
		}
		
		// m_endInit is already set, so when master data is missing the lookups are never retried
		// and m_charaMaster stays null.
		if(MasterData.Chara == null || MasterData.Chara.list == null)
		{
			return;
		}

		m_charaMaster = MasterData.Chara.Find(m_correlationId);
		if(m_charaMaster == null)
		{
			gameObject.SetActive(false);
			return;
		}

		//絆Iconの更新
		m_charaInfo = GameStateManager.CharaList.Find(m_correlationId);
		// The friendship display needs a player record with playable above zero and an id other
		// than 1.
		if(m_charaInfo != null && m_charaInfo.playable > 0 && m_correlationId != 1)
		{
			m_friendry.SetFriendry( m_charaInfo.friendly);
			m_friendry.gameObject.SetActive(true);	
		}
		else
		{
			m_friendry.gameObject.SetActive(false);
		}
	}

	private void Awake()
	{
		InitOnce();
	}

	public override void Init(bool active, CorrelationManager manager, int level, string text = "", int color = 0)
	{
		InitOnce();
		
		m_level = level;
		
		switch( (EOpenLevel)level )
		{
		case EOpenLevel.eHIDDEN:
			// Hidden nodes are forced inactive, which also skips the badge and reaches the base as
			// inactive.
			active = false;
			break;
		case EOpenLevel.eSILHOUETTE:
			string hideFaceIcon = "chara_face/" + UIDefine.GetCharaNoneIconName();
			
			//顔イラ	
			AttachAssetBundleTexture.Set(m_charaIcon, hideFaceIcon);
			
			m_charaName.text = "？？？";
			m_areaName.text = string.Empty;
			break;
		case EOpenLevel.eOPEN:
			if(m_charaMaster != null)
			{
				string faceIcon = "chara_face/" + UIDefine.GetCharaIconName(m_charaMaster.cn);
				
				//顔イラ
				AttachAssetBundleTexture.Set(m_charaIcon, faceIcon);
				
				m_charaName.text = m_charaMaster.name;
				// For master cn 1, the player's own name replaces the master name.
				if (1 == m_charaMaster.cn) {
					m_charaName.text = GameStateManager.User.name;
				}

				WorldDictionary.Area area = WorldDictionary.FindArea(m_charaMaster.area_cn);
				if(area != null)
				{
					m_areaName.text = area.info.name;
				}else{
					m_areaName.text = string.Empty;
				}
			}
			break;
		}
		
		if(active)
		{
			BadgeInit();
		}

		base.Init(active, manager, level);
	}

	/// <summary>
	/// バッジの初期化
	/// </summary>
	private void BadgeInit()
	{
		Master.QuestList[] questList = QuestFunction.GetCharacterQuest(m_correlationId, true);
		// A null quest list counts as zero, which hides the badge.
		int num = (questList != null) ? questList.Length : 0;//とりあえずクエスト受注可能数を
		m_new.gameObject.SetActive(QuestFunction.CheckNewQuest(questList));
		m_badge.SetParam(num);
	}

	/// <summary>
	/// キャラシルエット押下
	/// </summary>
	public void OnTap()
	{
		if(!m_manager.TapEnable)
			return;

		if(m_manager != null)
		{
			m_manager.OpenQuestWindow(m_correlationId);	
		}
	}
	/// <summary>
	/// キャラシルエット押下
	/// </summary>
	public void OnLongTap()
	{
		if(!m_manager.TapEnable)
			return;
		
		// Long taps do nothing at the hidden and silhouette levels.
		if(m_level < (int)EOpenLevel.eOPEN)
		{
			return;
		}

		if(m_correlationId > 0 && m_manager != null)
		{
 			m_manager.ViweCharaDetail(m_correlationId,false);
		}
	}

	/// <summary>
	/// 所属地域に対応した色を出す
	/// </summary>
	/// <param name="cn">所属地域ID</param>
	/// <returns>色</returns>
	private Color GetAreaColor(int cn)
	{
		switch(cn)
		{
		case 1:return Color.red;
		case 2:return new Color(1f, 0.3f, 0f);
		case 3:return Color.black;
		case 7:return new Color(0.8f, 0.45f, 1f);
		case 6:return new Color(0.1f, 0.7f, 0f);
		case 4:return new Color(1f, 1f, 1f);
		case 5:return new Color(1f, 1f, 1f);
		case 8:return new Color(1f, 1f, 1f);
		case 9:return new Color(1f, 1f, 1f);
		default:return new Color(1f, 1f, 1f);
		}
	}

	/// <summary>
	/// キャラクタIDを取得
	/// </summary>
	public int GetCharaId()
	{
		return m_correlationId;
	}

	/// <summary>
	/// LV1の状態か
	/// </summary>
	/// <returns>true:LV1 / false:LV2以上</returns>
	public bool IsLv1()
	{
		Master.Correlation correlation = MasterData.Chara.correlation;

		// True when some correlation character with this id has a level-1 entry whose unlock_cn is
		// unlocked.
		var correlationChara = correlation.chara.Where(x => x.cn == m_correlationId && x.level
				.Where(y => y.level == 1 && UnlockManager.IsUnlock(y.unlock_cn)).Count() >= 1).ToList();

		return correlationChara.Count >= 1;
	}

	/// <summary>
	/// アニメ開始
	/// </summary>
	public override IEnumerator StartAnimation()
	{
		m_animation.enabled = true;

		// With fewer than two clips the coroutine ends at once, leaving the node as it was.
		if(m_animationNames.Count < 2)
		{
			//アニメの初期点滅が抜けてしまうから…
			yield break;
		}

		gameObject.SetActive(true);
		// Forces the open level so the face and name are shown before the clip plays.
		Init(true, m_manager, (int)EOpenLevel.eOPEN);

		//IsLv1の時、点滅しない
		if(!IsLv1())
		{
			m_animation.Play(m_animationNames[0]);
		}
		else
		{
			m_animation.Play(m_animationNames[1]);
		}

		// Polls once per frame until the clip finishes.
		while (m_animation.isPlaying)
		{
			yield return 1;
		}

		m_animation.enabled = false;
		
		if(m_animeEndDisableList!=null)
		{
			foreach (GameObject obj in m_animeEndDisableList)
			{
				obj.SetActive(false);
			}
		}
		
		BadgeInit();
	}

	/// <summary>
	/// キャラアイコン表示
	/// </summary>
	public void SetCharaIcon(bool bAcvive)
	{	
		// When false, a UISprite on this object switches to the placeholder sprite; the name and
		// country labels follow the flag either way.
		if(!bAcvive)
		{
			UISprite icon = gameObject.GetComponent<UISprite>();
			if (icon != null) {
				icon.spriteName = "home_iconC_chara_none";
			}
		}

		Transform objName = Util.FindOfName(gameObject.transform, "lab_name");
		if(objName != null)
		{
			objName.gameObject.SetActive(bAcvive);
		}

		Transform objCountry = Util.FindOfName(gameObject.transform, "lab_country");
		if(objCountry != null)
		{
			objCountry.gameObject.SetActive(bAcvive);
		}
	}

	/// <summary>
	/// バッジ
	/// </summary>
	[System.Serializable]
	public class Badge
	{
		public UISprite m_obj;//!< 自分
		public UILabel m_num;//!< 数

		/// <summary>
		/// 表示設定
		/// </summary>
		/// <param name="num">数</param>
		public void SetParam(int num)
		{
			if(m_obj == null || m_num == null)
			{
				return;
			}

			// With a count of zero or less the badge hides and its text keeps the old value.
			m_obj.gameObject.SetActive((num>0));

			if(num > 0)
			{
				m_num.text = num.ToString();
			}
		}
	}
}
