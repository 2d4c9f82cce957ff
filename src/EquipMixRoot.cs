/*
 * Sets up the forge hub with two characters: it chooses which one to show first, loads and
 * instantiates that character's Live2D model on demand, plays entry and exit voices, and turns on
 * campaign markers for active events. The static m_isDispCreator lets another screen ask for the
 * creator view before this one starts; Start reads it and then clears it. A one-time tips sequence
 * runs while the main mix tutorial is not cleared.
 */
using System.Collections;
using UnityEngine;

public class EquipMixRoot : MonoBehaviour
{
	[SerializeField]
	public TutorialMessageWindow m_tutorialMessage = null;

	[SerializeField, Tooltip("鍛冶屋はけ")]
	public AnimationController m_smithRootAnim = null;
	[SerializeField, Tooltip("鍛冶屋")]
	public AnimationController m_smithMoveAnim = null;
	[SerializeField, Tooltip("工房はけ")]
	public AnimationController m_creatorRootAnim = null;
	[SerializeField, Tooltip("工房")]
	public AnimationController m_creatorMoveAnim = null;
	[SerializeField, Tooltip("キャンペーン")]
	public GameObject[] m_campaign;

	/// <summary>
	/// Picks which character's voice PlayOutVoice uses; DispLive2D updates it.
	/// </summary>
	private EChara		m_eChara = EChara.eSMITH;
	private GameObject	m_goOutVoice = null;

	/// <summary>
	/// Indexed by EChara, 0 then 1; Start requests both bundles.
	/// </summary>
	private string[] Live2DAssetName = new string[]
	{
		"adv/model/live2D_Model_1017",
		"adv/model/live2D_Model_1016"
	};
	[SerializeField]
    public GameObject[]	m_goCharaLive2D = new GameObject[2];
	[SerializeField]
	public UILabel[] m_charaMessage = new UILabel[2];

	/// <summary>
	/// One instantiated model per character, kept so each model is created only once.
	/// </summary>
	private GameObject[]	m_goChara2DModel  = new GameObject[2];
	// ロード中判定用
	private bool[]			m_isLoading = new bool[2];

	public enum EChara
	{
		eSMITH = 0,
		eCREATEOR,

		/// <summary>
		/// Serves as the character count in the DispLive2D loop.
		/// </summary>
		eMAX,
	};

	public static bool m_isDispCreator = false;

	void Start()
	{
		if(!GameStateManager.Tutorial.IsClear(ETutorial.eMAIN_MIX)){
			// The pref is set and saved before the tips are shown, so they appear at most once
			// even while the tutorial stays uncleared.
			if(PlayerPrefs.GetInt("TUTORIAL_GOTO_MIX", 0) == 0){
				// チュートリアル完了時フラグを書き換える
				PlayerPrefs.SetInt("TUTORIAL_GOTO_MIX", 1);
				PlayerPrefs.Save();
				{
                    TutorialTipsWindowCommon win = TutorialTipsWindowCommon.Create();
                    win.RegistPage("tutorial_032_00",21);
                    win.RegistPage("tutorial_032_00",22);
                    win.RegistPage("tutorial_032_00",23);
                    win.DispTutorial();
				}
			}
		}

		if(m_isDispCreator){
			m_smithMoveAnim.SetOutAnimEnd();
			m_creatorMoveAnim.SetInAnimEnd();

			if(m_smithRootAnim != null){
				m_smithRootAnim.PlayForceOutAnimation();
			}
			if(m_creatorRootAnim != null){
				m_creatorRootAnim.PlayForceInAnimation();
			}
			StartCoroutine(DispLive2D(EChara.eCREATEOR));
		}else{
			if(m_smithRootAnim != null){
				m_smithRootAnim.PlayForceInAnimation();
			}
			if(m_creatorRootAnim != null){
				m_creatorRootAnim.PlayForceOutAnimation();
			}
			StartCoroutine(DispLive2D(EChara.eSMITH));
		}
		// Cleared so that the next visit starts on the smith unless the flag is set again.
		m_isDispCreator = false;

		//LUMP登録
		foreach(string assetName in Live2DAssetName)
		{
			// DispLive2D has already run up to its first wait, so if it is waiting it finds these
			// bundles on a later poll.
			AssetBundleManager.Load(assetName, null);
		}

		if(GameStateManager.EventData != null)
		{
			var dic = GameStateManager.EventData.GetEnableEventStatus(GameStateManager.GetServerNow()); // サーバー時間基準
			foreach (var item in dic)
			{
				if(item.Key.compose_fever != null)
				{
					// The slots are fixed: 0 for compose_fever, which also changes the first
					// character's message, 1 for evolution_sale and 2 for modifier_sale.
					m_campaign[0].SetActive(true);
					m_charaMessage[0].text = "大成功率アップ中だぜ！";
				}

				if(item.Key.evolution_sale != null)
				{
					m_campaign[1].SetActive(true);
				}
				if(item.Key.modifier_sale != null)
				{
					m_campaign[2].SetActive(true);
				}

			}
		}
    }

	/// <summary>
	/// アウトボイス再生
	/// </summary>
	public void PlayOutVoice()
	{
		// Nothing here clears the stored handle, so the out voice plays at most once per instance.
		if (null != m_goOutVoice) {
			return;
		}
		if (EChara.eSMITH == m_eChara) {
			m_goOutVoice = Sound_Manager.VO.PlaySmithVo(EVoiceSmithKind.eOUT, false);
		} else {
			m_goOutVoice = Sound_Manager.VO.PlayModelingVo(EVoiceModelingKind.eOUT, false);
		}
	}

	public void OnBlacksmith()
	{
		StartCoroutine(DispLive2D(EChara.eSMITH));
	}
	public void OnCreator()
	{
		StartCoroutine(DispLive2D(EChara.eCREATEOR));
	}

	public IEnumerator DispLive2D(EChara eChara)
	{
		m_eChara = eChara;

		if (EChara.eSMITH == eChara) {
			// The entry voice plays even when the model containers are missing.
			Sound_Manager.VO.PlaySmithVo(EVoiceSmithKind.eIN, false);
		} else {
			Sound_Manager.VO.PlayModelingVo(EVoiceModelingKind.eIN, false);
		}


		if(m_goCharaLive2D == null || m_goCharaLive2D.Length < 2){
			yield break;
		}

		for(int i = 0; i < (int)EChara.eMAX; ++ i)
		{
			m_goCharaLive2D[i].gameObject.SetActive(i == (int)eChara);
		}

		// Skips loading when the model already exists or a load for that character is running, so
		// repeated taps don't create duplicates.
		if(null == m_goChara2DModel[ (int)eChara ]
		&& false == m_isLoading[ (int)eChara ] ){

			m_isLoading[ (int)eChara ] = true;

			// ナンバー順にダウンロード開始される。
			// アウトゲームではマイページを優先するので
			// 若干遅れても問題ないと判断
			int limit = 10;
			// Polls once a second, up to ten times, then carries on regardless; Get can still
			// return null afterwards.
			while(limit > 0){
				// ロードが終わっているかチェック
				if(AssetBundleManager.IsLoad(Live2DAssetName[(int)eChara])){
					break;
				}
				yield return new WaitForSeconds(1.0f);
				-- limit;
			}

			// モデルデータを取得
			UnityEngine.Object[] live2dModel = AssetBundleManager.Get(Live2DAssetName[(int)eChara]);

			//持ってきたらnullになるので保持
			if(live2dModel != null){
				GameObject tmpObject = live2dModel[0] as GameObject;

				//持ってきたらnullになるので保持
				GameObject model = Instantiate(live2dModel[0]) as GameObject;
				model.transform.parent        = m_goCharaLive2D[(int)eChara].transform;
				m_goChara2DModel[(int)eChara] = model;

				// Setting parent keeps the world position, so the prefab's local position and
				// scale are copied back once the model is parented.
				m_goChara2DModel[(int)eChara].transform.localPosition = tmpObject.transform.localPosition;
				m_goChara2DModel[(int)eChara].transform.localScale    = tmpObject.transform.localScale;
			}
			// Cleared even when nothing was loaded, so a later call tries again.
			m_isLoading[ (int)eChara ] = false;

		}

	}
    
    void Update()
    {
    }

	/// <summary>
	/// キャンペーン
	/// </summary>
	public enum ECampaign : int
	{
		eMIX = 0,

		eEVOL,

		eCREATOR,

		eMAX,
	};

}
