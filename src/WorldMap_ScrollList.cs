/*
 * A country plate on the world map scroll list. Init stores the area and finds its position marker
 * by a zero-padded id. It shows the flag, name and button when the area is unlocked, or
 * placeholders when it is not, and counts quests for a badge. Update scales the plate by its
 * distance from the scroll centre. It enables the button, animation and position marker only for
 * the centred plate. Clicking an unlocked plate asks the WorldMapManager to move to its country.
 */
using UnityEngine;
using Master;

/**
 * マップに表示される国プレート.
 */
public class WorldMap_ScrollList : MonoBehaviour
{
	
	/**
	 * 定数宣言.
	 */
	private const float		cfPLATE_SPAN	= 13.0f;

	/**
	 * メンバ変数.
	 */
	public UIButton			m_sBtn;
	public UIPlayAnimation	m_sAnimation;
	public UICenterOnChild	m_sCenterObject;
	public UISprite			m_sNationalFlag;
	public UILabel			m_sName;
	public GameObject		m_goPositonIcon;
	// バッジ表記用
	public GameObject		m_goBadge;
	public UILabel			m_sBadgeNum;

	private int				m_iCountryID	= -1;
	private AreaInfo		m_sArea;
	private	bool			m_bUnlock = false;

	public Transform		m_tScroll;

	/**
	 * 国ID.
	 *
	 * @return	ゲーム内国ID.
	 */
	public int CountryID
	{
		get
		{
			return m_iCountryID;
		}
	}

	/**
	 * 詳細.
	 */
	public string Detail
	{
		get
		{
			// Locked or uninitialized plates show a placeholder instead of the area detail.
			return (m_sArea != null && m_bUnlock)? m_sArea.detail : "？？？";
		}
	}

	/**
	 * 解放されているか.
	 *
	 * @return	true:されている.
	 */
	public bool Unlock
	{
		get
		{
			return m_bUnlock;
		}
	}

	/**
	 * 初期設定.
	 *
	 * @param	area	国リストからエリア情報.
	 */
	public void Init
	(AreaInfo area)
	{
		m_sArea = area;
		// 国ID.
		m_iCountryID	= area.cn;

		// 各国の空位置.
		GameObject		sCountryPos = GameObject.Find( "country_position" );
		// The marker name is the country id padded to four digits plus a suffix; id 12 gives
		// "0012_postion".
		m_goPositonIcon = Util.FindOfName(sCountryPos.transform,
                                          m_iCountryID.ToString("D4") + "_postion").gameObject;

		if (UnlockManager.IsUnlock(area.unlock_cn))
		{
			// 国旗画像を差し込む.
			m_sNationalFlag.spriteName =
                "country_" + area.cn.ToString("D4") + "_flag";
			// 名前も.
			m_sName.text				 = area.name;
			m_bUnlock = true;
			m_sBtn.isEnabled = true;
		}
		else
		{
			// 未解放の場合.
			// 国旗画像を差し込む.
			m_sNationalFlag.spriteName = "country_" + 1000.ToString("D4") + "_flag";
			// 名前も.
			m_sName.text				 = "？？？";
			m_bUnlock = false;
			m_sBtn.isEnabled = false;
		}

        // 総合ランキング以外を解禁済み&&未クリアのクエストと一致する国はバッジを表示
		var events           =
            QuestFunction.GetEventQuest();
		int unclearQuestCount = 0;
		// A quest counts toward the badge only if it is in the master and its event is enabled.
		// Its type must be neither eFree nor eRoot, it must not be cleared, and both its location
		// and the quest itself must be unlocked.
		for (int i = 0; i < area.location.Length; ++i)
		{
			for (int j = 0; j < area.location[i].quest.Length; ++j)
			{
				QuestList data	= MasterData.Quest.Find(
                    area.location[i].quest[j].cn);
				if (data == null)
				{
					continue;
				}
				if (!QuestFunction.CheckEventEnable(data, events))
				{
					continue;
				}
                //消滅するものは除外
                switch ((QuestManager.EQuestType)data.type)
                {
                // Here continue skips to the next quest of the inner loop.
                case QuestManager.EQuestType.eFree:
                case QuestManager.EQuestType.eRoot:
                    continue;
                }
                //クリア済は除外
                if (GameStateManager.Quest.IsClear(data.cn))
                {
                    continue;
                }
				//濃縮クエストは解放されない
				if (!UnlockManager.IsUnlock(area.location[i].GetVissibleUnlockCn()))
				{
					continue;
				}
                //通常のクエストの中で未クリアかつ解放済みをカウント
                if (UnlockManager.IsUnlock(data.GetVisibleCnlockCn()))
                {
                    unclearQuestCount++;
                }
			}
		}

		// With a count of zero the badge is left in whatever state it already has.
		if (unclearQuestCount > 0)
		{
			m_goBadge.SetActive(true);
			m_sBadgeNum.text = unclearQuestCount.ToString();
		}
	}

	/**
	 * 国が選択されているかを管理する処理.
	 *
	 * @param	enable	true:有効化、false:無効化.
	 */
	public void	Select( bool enable )
	{
		// 赤枠表示有効化.
		if( null != m_goPositonIcon )
		{
			m_goPositonIcon.SetActive( enable );
		}
	}

	/**
	 * 生成直後.
	 */
	void Awake()
	{
		// クリックイベントを登録しておく.
		m_sBtn.onClick.Clear();
		// The click handler is registered by method name, so renaming GotoField breaks the click.
		m_sBtn.onClick.Add( new EventDelegate( this, "GotoField" ) );
	}

	/**
	 * 更新処理.
	 */
	void Update()
	{
		// 防衛としてサイズ調整入れておく.
		float fScale =
                Mathf.Clamp(
                    100.0f - Mathf.Abs(m_tScroll.transform.localPosition.x +
                                       transform.localPosition.x) / cfPLATE_SPAN,
                    80.0f, 100.0f);
		
		// Scale shrinks by 1 percent per 13 units of offset from the centre, clamped to 80–100
		// percent; an offset of 130 gives 90, then 0.9 after this multiply.
		fScale *= 0.01f;
		// 大きさ.
		transform.localScale	= new Vector3(fScale, fScale, fScale);

		// ボタンの表示.
		UIButton	sBtn	= GetComponent<UIButton>();
		// 真ん中か.
		if( m_sCenterObject.centeredObject == gameObject )
		{
			// はい.
			// クリックされる.
			sBtn.enabled = true;
			// 通常色に.
			sBtn.defaultColor					= Color.white;
			// アニメーションを再生する.
			m_sAnimation.enabled	= true;
			// 枠を出す.
			Select( true );
		}
		else
		{
			// いいえ.
			// クリックされない.
			sBtn.defaultColor	= sBtn.disabledColor;
			sBtn.enabled	= false;
			// アニメーション停止.
			m_sAnimation.enabled	= false;
			// 枠を解除する.
			Select( false );
		}
	}


	/**
	 * このインスタンスのゲームオブジェクトが非アクティブ化された時に呼び出されます.
	 */
	void OnDisable()
	{
		// 枠を解除する.
		Select( false );
	}

	/**
	 * ボタンクリック.
	 *
	 * 国移動.
	 */
	private void GotoField()
	{
		WorldMapManager	sManager	= FindObjectOfType<WorldMapManager>();
		if( null != sManager )
		{
			if (m_bUnlock)
			{
				// 国移動.
				sManager.GotoCountry( m_iCountryID );
			}
		}
	}
}
