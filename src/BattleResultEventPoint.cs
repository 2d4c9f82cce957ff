/*
 * Shows the ranking event result for the first entry of GameStateManager.Ranking: points gained,
 * total, held points, points left to the next reward, and the achieve rewards this battle crossed.
 * Start fills the labels, records the crossed rewards as indexes into the master's achieve_reward
 * array, and keeps the close and list buttons disabled. OnStartRewardItem and OnNextRewardItem
 * then open the reward popup for each recorded index in turn, using m_nowRewardId as the position.
 * Once the list is used up they enable both buttons. IsSkip lets the sequence pass this step when
 * there is no ranking data.
 */
using UnityEngine;
using System.Collections.Generic;

public class BattleResultEventPoint : BattleResultBase
{
	public UITexture m_itemIcon;				//borderのアイコン画像
	public UILabel m_getPointNum;				//獲得した数
	public UILabel m_totalPoint;				//合計ポイント
	public UILabel m_nextPoint;					//次の報酬に必要なポイント
	public UITexture m_nextItemIcon;			//次の報酬のアイコン
	public UILabel m_nextItemText;				//次の報酬の名前
	public UILabel m_havePoint;					//保持しているイベントポイント

	public BattleResultRankingItem m_getItemPopup;          //取得演出をするためのウインドウ
	public GameObject[] m_nextItemInfo;			//次報酬の情報


	private RankingInfo m_rankingInfo;			//ランキング情報
	private Master.RankingInfo m_master;
	private RankingRewardWindow m_rewardWindow;
	/// <summary>
	/// Indexes into m_master.achieve_reward, added in array order.
	/// </summary>
	private List<int> m_getRewardList = new List<int>();		//獲得した報酬リスト
	/// <summary>
	/// Number of rewards already opened, which is also the index into m_getRewardList of the next
	/// one.
	/// </summary>
	private int m_nowRewardId;                  //報酬取得演出のカウンタ
	public BoxCollider m_collider;              //ダイアログ表示のタッチ防止に使用。
	public UIButton m_closeButton;				//報酬取得演出中のバッティング防止のためtrueオンリー
	public UIButton m_listButton;				//報酬一覧開くボタン。

	// Use this for initialization
	void Start()
	{
		// Kept disabled until the reward popups have all been opened.
		m_closeButton.isEnabled = false;
		m_listButton.isEnabled = false;
		BattleResultManager resultManager = GetComponentInParent<BattleResultManager> ();
		RankingInfoList RankingList = GameStateManager.Ranking;
		if (RankingList != null && RankingList.list.Length > 0) {
			//対象のランキング情報を取得。
			m_rankingInfo = RankingList.list [0];
			//取得したランキング情報から、ランキングイベント情報を取得。
			m_master = MasterData.Ranking.Find (m_rankingInfo.ranking_cn);

			//各ラベルに設定。
			m_itemIcon.mainTexture = null;
			AttachAssetBundleTexture.Set (m_itemIcon, GameStateManager.GetCommonIconTexturePath (m_master.point_icon));
			//次の報酬までのポイントを設定
			if (m_rankingInfo.next_point > 0) {
				// Points still needed: next_point 1500 with my_point 1200 shows 300.
				int nextPoint = m_rankingInfo.next_point - m_rankingInfo.my_point;
				m_nextPoint.text = nextPoint.ToString ();
			} else {
				//もし、次のポイントが０以下の時(パックから返却しなかったらここに来る)は、ラスト報酬として表示。
				m_nextPoint.text = "-----";
			}
			//取得したポイント、合計ポイント
			m_getPointNum.text = m_rankingInfo.get_point.ToString ();
			m_totalPoint.text = m_rankingInfo.my_point.ToString ();
			//保持しているイベントポイント
			m_havePoint.text = m_rankingInfo.have_point.ToString();

			// Total before this battle; my_point 1200 and get_point 300 give 900.
			int prePoint = m_rankingInfo.my_point - m_rankingInfo.get_point;
			//アチーブの内容確認。獲得した報酬をリストにいれる。
			for (int cnt = 0; cnt < m_master.achieve_reward.Length; cnt++){
				// A reward counts as gained only when the old total was below its point and the
				// new total reaches it. With 900 before and 1200 after, rewards at 1000 and 1200
				// are gained, but one at 900 is not.
				if (m_master.achieve_reward [cnt] != null) {
					Master.AchieveRewardDetail achieve = m_master.achieve_reward [cnt];
					//もし変動する前のスコアが報酬に必要なスコアより小さくて、変動した後のがそれより大きいならば報酬を取って差し上げろ。
					if (prePoint < achieve.point && m_rankingInfo.my_point >= achieve.point) {
						//アチーブ報酬のポイントを取得
						m_getRewardList.Add (cnt);
					}
				}
			}
			//次の報酬の情報を取得。
			if (m_rankingInfo.next_point > 0) {
				//次報酬の必要ポイント以下の報酬のうち、最後のものを次報酬とする
				Master.AchieveRewardDetail nextAchieve = null;
				// Takes the last reward met before the first one whose point exceeds next_point,
				// passing over null entries. Points 100, 500 and 1000 with next_point 500 pick 500
				// and stop at 1000.
				for (int cnt = 0; cnt < m_master.achieve_reward.Length; cnt++) {
					if (m_master.achieve_reward [cnt] != null) {
						Master.AchieveRewardDetail achieve = m_master.achieve_reward [cnt];
						if (m_rankingInfo.next_point >= achieve.point) {
							nextAchieve = achieve;
						} else {
							break;
						}
					}
				}

				if (nextAchieve != null) {
					SetNextItemInfo (nextAchieve);
				} else {
					foreach (GameObject t in m_nextItemInfo) {
						if (t) {
							t.SetActive (false);
						}
					}
				}
			} else {
				foreach (GameObject t in m_nextItemInfo) {
					if (t) {
						t.SetActive (false);
					}
				}
			}
		}
	}

	/// <summary>
	/// Skips unless a ranking list has at least one entry and that first entry is not null.
	/// </summary>
	public override bool IsSkip()
	{
		RankingInfoList RankingList = GameStateManager.Ranking;
		if (RankingList != null && RankingList.list.Length > 0) {
			RankingInfo RankingInfo = RankingList.list [0];
			if (RankingInfo != null) {
				return false;
			}
		}

		return true;
	}

	// Update is called once per frame
	void Update()
	{
	}

	/// <summary>
	/// 終わりますよー
	/// </summary>
	public void OnEnd()
	{
		m_resultManager.OnNext();
	}

	/// <summary>
	/// 報酬一覧ウインドウを開く
	/// </summary>
	public void OnOpenRewardWindow(){
		// The window is instantiated from Resources on first use and reused on later opens.
		if (m_rewardWindow) {
			m_rewardWindow.Open (m_rankingInfo, m_master);
		} else {
			GameObject windowObj = (GameObject)Instantiate (Resources.Load ("UI/Common/PopupRankingReward"));
			m_rewardWindow = windowObj.GetComponent<RankingRewardWindow> ();
			m_rewardWindow.Open (m_rankingInfo, m_master);
		}
	}
		
	/// <summary>
	/// 報酬演出を順繰りに流していくように関数その１
	/// </summary>
	public void OnStartRewardItem () {
		//報酬を一つ取ってそれを表示。
		if (m_getRewardList.Count > 0) {
			// Opens the first gained reward and moves the counter from 0 to 1; with none gained it
			// enables the buttons at once.
			m_getItemPopup.Open (m_master.achieve_reward [m_getRewardList [0]]);
			m_nowRewardId++;
		} else {
			//報酬がないならボタン有効化
			m_closeButton.isEnabled = true;
			m_listButton.isEnabled = true;
		}
	}

	/// <summary>
	/// 報酬演出を順繰りに流していくように関数その２
	/// </summary>
	public void OnNextRewardItem (){
		//さっき表示したのが最後なら以下処理に行くよ。
		if (m_nowRewardId >= m_getRewardList.Count) {
			//というかもうそろそろボタン有効化
			m_closeButton.isEnabled = true;
			m_listButton.isEnabled = true;
		} else {
			// Opens the reward at the counter's position and advances it; once the counter reaches
			// the list count, the buttons are enabled instead.
			m_getItemPopup.Open (m_master.achieve_reward [m_getRewardList[m_nowRewardId]]);
			m_nowRewardId++;
		}
	}

	/// <summary>
	/// 次の報酬情報を記入
	/// </summary>
	/// <param name="achieve">情報が入っているデータクラス</param>
	private void SetNextItemInfo(Master.AchieveRewardDetail achieve){
		// Only the first category found, in the order item, material, equip, modifier, is shown,
		// and only its first element; the × suffix is added only for counts above 0.
		if (achieve.reward.item != null && 0 < achieve.reward.item.Length) {
			Master.ItemInfo item = MasterData.Item.Find (achieve.reward.item [0].cn);
			string multi = string.Empty;
			if (achieve.reward.item [0].count > 0) {
				multi = "× " + achieve.reward.item [0].count;
			}
			m_nextItemText.text = item.name + multi;
			AttachAssetBundleTexture.Set (m_nextItemIcon, GameStateManager.GetItemIconTexturePath (item, true));
		} else if (achieve.reward.material != null && 0 < achieve.reward.material.Length) {
			Master.MaterialInfo mat = MasterData.Material.Find (achieve.reward.material [0].cn);
			string multi = string.Empty;
			if (achieve.reward.material [0].count > 0) {
				multi = "× " + achieve.reward.material [0].count;
			}
			m_nextItemText.text = mat.name + multi;
			AttachAssetBundleTexture.Set (m_nextItemIcon, GameStateManager.GetMaterialIconTexturePath (mat.cn));
		} else if (achieve.reward.equip != null && 0 < achieve.reward.equip.Length) {
			Master.EquipInfo getEquip = MasterData.Equip.Find (achieve.reward.equip [0].cn);
			Master.RarityInfo getRarity = MasterData.Rarity.Find (getEquip.rarity_cn);
			int eatObject = 0;
			// Stars 1 to 5 select common icons 400 to 404; any other star value leaves 0.
			switch (getRarity.star) {
			case 1:
				eatObject = 400;
				break;
			case 2:
				eatObject = 401;
				break;
			case 3:
				eatObject = 402;
				break;
			case 4:
				eatObject = 403;
				break;
			case 5:
				eatObject = 404;
				break;
			default:
				break;
			}
			AttachAssetBundleTexture.Set (m_nextItemIcon, GameStateManager.GetCommonIconTexturePath (eatObject));
			Master.EquipInfo getMaster = MasterData.Equip.Find (achieve.reward.equip [0].cn);
			m_nextItemText.text = getMaster.name;
		} else if (achieve.reward.modifier != null && 0 < achieve.reward.modifier.Length) {
			AttachAssetBundleTexture.Set (m_nextItemIcon, GameStateManager.GetCommonIconTexturePath (400));
			string multi = string.Empty;
			if (achieve.reward.modifier [0].count > 0) {
				multi = "× " + achieve.reward.modifier [0].count;
			}
			Master.ModifierInfo getMaster = MasterData.Modifier.Find (achieve.reward.modifier [0].cn);
			m_nextItemText.text = getMaster.name + multi;
		} 
	}
}
