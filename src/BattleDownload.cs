/*
 * Prepares everything a battle needs and then moves to the battle scene. A step machine drives the
 * work: Update advances it each frame, and download callbacks and coroutines advance it between
 * frames. It first downloads a chain of master tables: flick skills, enemy extras, shields, boss
 * or enemy visuals, weapons and battle data. Each callback parses its file into a static holder
 * and requests the next file. It then downloads the battle-timed asset set and a raw list of sound
 * and movie files, loads a boss controller for boss battles, and requests the bundles for the map,
 * characters, motions, effects, tutorials and enemies. The scene change is requested only once
 * every recorded bundle reports loaded; failures go through Retry, whose popup restarts the chain
 * from eINIT.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Download callbacks and coroutines only change m_step. Update does the work for eINIT,
/// eBOSS_INFO, eASSET and eASSET_WAIT, and idles in the other steps.
/// </summary>
public class BattleDownload : MonoBehaviour
{
	/// <summary>
	/// Steps mostly follow declaration order. eENEMY_DATA covers whichever enemy visual table is
	/// downloaded. eBOSS_INFO is entered only for boss battles, between eASSET_RAW and eASSET.
	/// eASSET_REQUIRE and eERROR have no case in Update.
	/// </summary>
	enum EStep
	{
		eINIT = 0,                  //!< 初期化.
        eFLICK_DATA,                //!< フリックデータ.
        eENEMY_ADD_DATA,            //!< 敵テーブル詳細データ.
        eSHIELD_DATA,               //!< 盾データ.
        eENEMY_DATA,                //!< 敵テーブル詳細データ.
        eWEAPON_DATA,               //!< 武器データ.
        eBATTLE_DATA,               //!< バトルデータ.
        eASSET_REQUIRE,				//!< バトルに必要なアセットのダウンロード要求.
        eASSET_RAW,                 //!< アセットのダウンロード.
        eBOSS_INFO,                 //!< ボスコントローラの読み込み.
        eASSET,                     //!< アセット読み込み.
		/// <summary>
		/// Set right after DownloadRequest has queued the bundle loads; Update polls here until
		/// they finish.
		/// </summary>
		eASSET_WAIT,
		/// <summary>
		/// Set by Retry; the component stays here until the popup is confirmed.
		/// </summary>
		eERROR,
	}

	/// <summary>
	/// Starting at eINIT makes the first Update begin the master-table chain.
	/// </summary>
	EStep							m_step 		= EStep.eINIT;
	/// <summary>
	/// Seconds counted down by every Update, from the first frame onward. eASSET_WAIT will not
	/// change scene until it reaches zero, so the battle scene is requested no sooner than two
	/// seconds after this component starts updating.
	/// </summary>
	float							m_fWaitTime = 2;

	/// <summary>
	/// Distinct IDs of the party, support and tutorial characters. SetCharaInfo fills it, and
	/// LoadChara2D and SetRawAssetList read it. It is never cleared, but the Contains checks keep a
	/// second pass from adding duplicates.
	/// </summary>
	List<int>						m_charaIdList 		= new List<int>();
	/// <summary>
	/// Names of bundles requested in the current pass that were not already loaded. DownloadRequest
	/// rebuilds it, and eASSET_WAIT checks each entry.
	/// </summary>
	List<string>					m_assetList   		= new List<string>();
	/// <summary>
	/// Raw file paths handed to AssetDownloader_Data in DownloadRawAsset; SetRawAssetList rebuilds
	/// it.
	/// </summary>
	List<string>					m_rawAssetList		= new List<string>();
    /// <summary>
    /// Set by DownloadRawAsset for boss battles so eBOSS_INFO can check the controller bundle; it
    /// stays empty in other battles.
    /// </summary>
    string                          m_bossInfoPath      = string.Empty;

    /// <summary>
    /// Battle BGM kinds whose sound files always go into the raw download list. Each kind's integer
    /// value becomes the three-digit file number.
    /// </summary>
    EBGMKind[] scBGMList = new[]
    {
        EBGMKind.eBGM_BATTLE_NORMAL,
        EBGMKind.eBGM_BATTLE_BOSS,
        EBGMKind.eBGM_BATTLE_BIGBOSS,
        EBGMKind.eBGM_BATTLE_LASTBOSS,
        EBGMKind.eBGM_BATTLE_HARRY,
        EBGMKind.eBGM_BATTLE_RESULT,
    };

    /// <summary>
    /// Texture bundles for each tutorial battle. LoadTutorial picks set 1 for eTUTORIAL_1 through
    /// set 5 for eTUTORIAL_5 and prefixes each name with "tutorial/".
    /// </summary>
    static string[] scTutorialTexture_1 = new[]
    {
        "tutorial_000",
        "tutorial_001_00",
        "tutorial_001_01",
    };
    static string[] scTutorialTexture_2 = new[]
    {
        "tutorial_003",
        "tutorial_004",
        "tutorial_005",
    };
    static string[] scTutorialTexture_3 = new[]
    {
        "tutorial_002",
        "tutorial_020_00",
    };
    static string[] scTutorialTexture_4 = new[]
    {
        "tutorial_007_00",
        "tutorial_007_01",
        "tutorial_008_00",
        "tutorial_008_01",
        "tutorial_008_02",
    };
    static string[] scTutorialTexture_5 = new[]
    {
        "tutorial_006",
    };

	// Use this for initialization
	void Start () 
	{
	}

	/// <summary>
    /// ダウンロードのリクエスト.
    /// </summary>
    void DownloadRequest()
	{
		// Runs from the eASSET step, after every master table has been stored, because LoadEnemy
		// and the flick loaders look entries up in those tables. Clearing first lets a retry
		// rebuild the list, and each loader records only names that were not already loaded.
		m_assetList.Clear();
        LoadBattleMap();
        LoadChara2D();
        LoadChara3D();
        LoadCharaMotion();
        LoadSkillEffect();
        LoadTutorial();
        LoadEnemy();
		// Assigns the same list object, not a copy. Later changes to m_assetList, including the
		// Clear on a retry, are therefore seen through GameStateManager too.
		GameStateManager.m_battleAssetBundleList = m_assetList;
	}


    /// <summary>
    /// フリックデータのダウンロード結果.
    /// </summary>
    /// <param name="result"></param>
    void DownloadMasterFlickData(EDownloadResult result)
    {
        //ダウンロード成功.
        if (result == EDownloadResult.eSUCCESS)
        {
            // On success, reads the downloaded flick table as a JSON array, wraps each entry in
            // BattleFlickSkillInfo and publishes the array to MasterFlick. The master callbacks
            // below follow the same pattern: a failed result calls Retry, and the next file is
            // requested only when the local file exists.
            string bytePath = GameDefine.GetAssetFullPath( "battle/master/flickdata.dat");
            if (FileManager.IsExist(bytePath))
            {
                string data = FileManager.LoadFromLocal(bytePath, string.Empty);
                Debug.Log(data);

                BattleFlickSkillInfoBase[] infoList = LitJson.JsonMapper.ToObject<BattleFlickSkillInfoBase[]>(data);
                
                List<BattleFlickSkillInfo> masterData = new List<BattleFlickSkillInfo>();
                foreach (BattleFlickSkillInfoBase info in infoList)
                {
                    masterData.Add(new BattleFlickSkillInfo(info));

                }
                MasterFlick.FlickSkillInfo = masterData.ToArray();

                // Update only idles in eENEMY_ADD_DATA, so the chain continues solely through the
                // callback of the request made next.
                m_step = EStep.eENEMY_ADD_DATA;
                RequestEnemyAddData();
            }
        }
        else
        {
            Retry();
        }
    }

    /// <summary>
    /// 盾データのダウンロード結果.
    /// </summary>
    /// <param name="result"></param>
    void DownloadMasterShieldData(EDownloadResult result)
    {
        //ダウンロード成功.
        if (result == EDownloadResult.eSUCCESS)
        {
            string bytePath = GameDefine.GetAssetFullPath( "battle/master/shielddata.dat");
            if (FileManager.IsExist(bytePath))
            {
                string data = FileManager.LoadFromLocal(bytePath, string.Empty);
                BattleShieldDataInfoBase[] infoList = LitJson.JsonMapper.ToObject<BattleShieldDataInfoBase[]>(data);
                List<BattleShieldDataInfo> masterData = new List<BattleShieldDataInfo>();
                foreach (BattleShieldDataInfoBase info in infoList)
                {
                    masterData.Add(new BattleShieldDataInfo(info));

                }
                MasterShieldData.ShieldDataInfo = masterData.ToArray();
                m_step = EStep.eENEMY_DATA;
                // Boss battles read boss visuals in LoadEnemy and DownloadRawAsset, while other
                // battles read enemy visuals, so only the matching table is downloaded. Both
                // callbacks continue with RequestWeaponData.
                if (QuestManager.Battle.type == (int)EBattleType.eBOSS)
                {
                    //ボスの時.
                    RequestBossDetailData();
                }
                else
                {
                    //ボスでない時.
                    RequestEnemyDetailData();
                }
            }
        }
        else
        {
            Retry();
        }
    }

    /// <summary>
    /// 敵詳細テーブルのダウンロード結果.
    /// </summary>
    /// <param name="result"></param>
    void DownloadMasterEnemyAddData(EDownloadResult result)
    {
        //ダウンロード成功.
        if (result == EDownloadResult.eSUCCESS)
        {
            // Holds the per-enemy weapon and shield names that LoadEnemy reads for non-boss
            // battles. It is downloaded for boss battles as well.
            string bytePath = GameDefine.GetAssetFullPath( "battle/master/enemy_add_detail.dat");
            if (FileManager.IsExist(bytePath))
            {
                string data = FileManager.LoadFromLocal(bytePath, string.Empty);
                MasterEnemyAddDataBase[] infoList = LitJson.JsonMapper.ToObject<MasterEnemyAddDataBase[]>(data);
                List<MasterEnemyAddDatainfo> masterData = new List<MasterEnemyAddDatainfo>();
                foreach (MasterEnemyAddDataBase info in infoList)
                {
                    masterData.Add(new MasterEnemyAddDatainfo(info));

                }
                MasterEnemyAddData.EnemyAddDataInfo = masterData.ToArray();
                m_step = EStep.eSHIELD_DATA;
                RequestShieldData();
            }
        }
        else
        {
            Retry();
        }
    }

    /// <summary>
    /// 敵詳細テーブルのダウンロード結果.
    /// </summary>
    /// <param name="result"></param>
    void DownloadMasterEnemyDetailData(EDownloadResult result)
    {
        //ダウンロード成功.
        if (result == EDownloadResult.eSUCCESS)
		{
            // Used only on the non-boss path. LoadEnemy uses MasterEnemyDetailData.Find to turn an
            // enemy's model ID into model and motion names.
            string bytePath = GameDefine.GetAssetFullPath( "battle/master/enemy_visual.dat");
            if (FileManager.IsExist(bytePath))
            {
                string data = FileManager.LoadFromLocal(bytePath, string.Empty);
                MasterEnemyDetailDataBase[] infoList = LitJson.JsonMapper.ToObject<MasterEnemyDetailDataBase[]>(data);
                List<MasterEnemyDetailDatainfo> masterData = new List<MasterEnemyDetailDatainfo>();
			    foreach (MasterEnemyDetailDataBase info in infoList)
			    {
				    masterData.Add(new MasterEnemyDetailDatainfo(info));

			    }
			    MasterEnemyDetailData.EnemyDetailDataInfo = masterData.ToArray();
			    m_step = EStep.eWEAPON_DATA;
			    RequestWeaponData();
            }
        }
        else
        {
            Retry();
        }
    }

    /// <summary>
    /// 敵詳細テーブルのダウンロード結果.
    /// </summary>
    /// <param name="result"></param>
    void DownloadMasterBossDetailData(EDownloadResult result)
    {
        //ダウンロード成功.
        if (result == EDownloadResult.eSUCCESS)
        {
            // Boss path of the chain. MasterBossDetailData supplies the model, motion and
            // controller names that LoadEnemy and DownloadRawAsset read.
            string bytePath = GameDefine.GetAssetFullPath( "battle/master/enemy_boss.dat");
            if (FileManager.IsExist(bytePath))
            {
                string data = FileManager.LoadFromLocal(bytePath, string.Empty);
                MasterBossDetailDataBase[] infoList = LitJson.JsonMapper.ToObject<MasterBossDetailDataBase[]>(data);
                List<MasterBossDetailDatainfo> masterData = new List<MasterBossDetailDatainfo>();
                foreach (MasterBossDetailDataBase info in infoList)
                {
                    masterData.Add(new MasterBossDetailDatainfo(info));

                }
                MasterBossDetailData.BossDetailDataInfo = masterData.ToArray();
                m_step = EStep.eWEAPON_DATA;
                RequestWeaponData();
            }
        }
        else
        {
            Retry();
        }
    }

    /// <summary>
    /// 武器詳細データのダウンロード結果.
    /// </summary>
    /// <param name="result"></param>
    void DownloadMasterWeaponDetailData(EDownloadResult result)
    {
        //ダウンロード成功.
        if (result == EDownloadResult.eSUCCESS)
        {
            // Publishes the weapon table, then requests the battle data file, which is the last
            // master table in the chain.
            string bytePath = GameDefine.GetAssetFullPath( "battle/master/weapon.dat");
            if (FileManager.IsExist(bytePath))
            {
                string data = FileManager.LoadFromLocal(bytePath, string.Empty);
                MasterWeaponDetailBase[] infoList = LitJson.JsonMapper.ToObject<MasterWeaponDetailBase[]>(data);
                List<MasterWeaponDetailinfo> masterData = new List<MasterWeaponDetailinfo>();
                foreach (MasterWeaponDetailBase info in infoList)
                {
                    masterData.Add(new MasterWeaponDetailinfo(info));

                }
                MasterWeaponDetailData.WeaponDetailDataInfo = masterData.ToArray();
                RequestBattleData();
                m_step = EStep.eBATTLE_DATA;
            }
        }
        else
        {
            Retry();
        }
    }


    /// <summary>
    /// バトルデータのダウンロード結果.
    /// </summary>
    /// <param name="result"></param>
    void DownloadMasterBattleData(EDownloadResult result)
	{
		if (result == EDownloadResult.eSUCCESS)
		{
            string bytePath = GameDefine.GetAssetFullPath( "battle/master/battledata.dat");
            if (FileManager.IsExist(bytePath))
            {
                string data = FileManager.LoadFromLocal(bytePath, string.Empty);
                Debug.Log(data);

                MasterBattleDataBase[] infoList = LitJson.JsonMapper.ToObject<MasterBattleDataBase[]>(data);
                
                // Only the first element of the parsed array is kept, so the file must hold at
                // least one entry; indexing an empty array throws.
                MasterBattleData.BattleDataInfo = new MasterBattleDatainfo(infoList[0]);

			    // The raw list is built here because it needs m_charaIdList, which eINIT filled.
			    // The battle-timed download then runs as a coroutine that leads on to eASSET_RAW.
			    SetRawAssetList();
			    m_step = EStep.eASSET_REQUIRE;
			    StartCoroutine(DownloadRequireData());
            }
		}
		else
		{
			Retry();
		}
	}

	/// <summary>
	/// Path.Combine keeps the first part as it is because it already ends in a separator, giving
	/// "battle/master/enemy_visual.dat", the key looked up in RawAssetVersionList. The download and
	/// its callback happen only when that key is present; TryGetValue replaces the VersionData
	/// created beforehand.
	/// </summary>
	void RequestEnemyDetailData()
	{
		string exdataPath = System.IO.Path.Combine("battle/master/", "enemy_visual.dat");
		VersionData info = new VersionData();
		if (GameStateManager.RawAssetVersionList.TryGetValue(exdataPath, out info))
		{
            AssetLoader.Download(info, DownloadMasterEnemyDetailData);
        }
    }

    /// <summary>
    /// Same lookup as RequestEnemyDetailData, for enemy_boss.dat, reporting to
    /// DownloadMasterBossDetailData.
    /// </summary>
    void RequestBossDetailData()
    {
        string exdataPath = System.IO.Path.Combine("battle/master/", "enemy_boss.dat");
        VersionData info = new VersionData();
        if (GameStateManager.RawAssetVersionList.TryGetValue(exdataPath, out info))
        {
            AssetLoader.Download(info, DownloadMasterBossDetailData);
        }
    }

    /// <summary>
    /// First request of the chain, issued from eINIT. A confirmed retry therefore downloads this
    /// file again.
    /// </summary>
    void RequestFlickData()
    {
        string exdataPath = System.IO.Path.Combine("battle/master/", "flickdata.dat");
        VersionData info = new VersionData();
        if (GameStateManager.RawAssetVersionList.TryGetValue(exdataPath, out info))
        {
            AssetLoader.Download(info, DownloadMasterFlickData);
        }
    }

    /// <summary>
    /// Requested by DownloadMasterFlickData, second in the chain.
    /// </summary>
    void RequestEnemyAddData()
    {
        string exdataPath = System.IO.Path.Combine("battle/master/", "enemy_add_detail.dat");
        VersionData info = new VersionData();
        if (GameStateManager.RawAssetVersionList.TryGetValue(exdataPath, out info))
        {
            AssetLoader.Download(info, DownloadMasterEnemyAddData);
        }
    }

    /// <summary>
    /// Requested after the enemy extras; its callback chooses between the boss and enemy visual
    /// tables.
    /// </summary>
    void RequestShieldData()
    {
        string exdataPath = System.IO.Path.Combine("battle/master/", "shielddata.dat");
        VersionData info = new VersionData();
        if (GameStateManager.RawAssetVersionList.TryGetValue(exdataPath, out info))
        {
            AssetLoader.Download(info, DownloadMasterShieldData);
        }
    }

	/// <summary>
	/// Reached from either visual-table callback.
	/// </summary>
	void RequestWeaponData()
	{
		string exdataPath = System.IO.Path.Combine("battle/master/", "weapon.dat");
		VersionData info = new VersionData();
		if (GameStateManager.RawAssetVersionList.TryGetValue(exdataPath, out info))
		{
            AssetLoader.Download(info, DownloadMasterWeaponDetailData);
        }
    }

	/// <summary>
	/// Last master request; its callback builds the raw list and starts the asset downloads.
	/// </summary>
	void RequestBattleData()
	{
		string exdataPath = System.IO.Path.Combine("battle/master/", "battledata.dat");
		VersionData info = new VersionData();
		if (GameStateManager.RawAssetVersionList.TryGetValue(exdataPath, out info))
		{
            AssetLoader.Download(info, DownloadMasterBattleData);
        }
    }

	// Update is called once per frame
	void Update () 
	{
		// The countdown runs in every step, not only eASSET_WAIT, so time spent on the
		// master-table and raw downloads counts toward the two-second minimum.
		m_fWaitTime -= Time.deltaTime;

		switch(m_step)
		{
		// Character IDs are gathered before any download because SetRawAssetList and LoadChara2D
		// read m_charaIdList later. The following frames idle in eFLICK_DATA until
		// DownloadMasterFlickData runs.
		case EStep.eINIT:			//!< 初期化.
        {
                SetCharaInfo();
                RequestFlickData();
                m_step = EStep.eFLICK_DATA;
                break;
		}
        // These steps only wait. The download callbacks and coroutines, not Update, move m_step on
        // from them.
        case EStep.eFLICK_DATA:     //!< フリックデータ.
            break;
        case EStep.eENEMY_ADD_DATA: //!< 敵追加データ.
            break;
        case EStep.eSHIELD_DATA:    //!< 盾データ.
            break;
        case EStep.eENEMY_DATA:     //!< 敵テーブル詳細データ.
            break;
        case EStep.eWEAPON_DATA:    //!< 武器データ.
            break;
        case EStep.eBATTLE_DATA:    //!< バトルデータ.
            break;
		case EStep.eASSET_RAW:		//!< アセットのダウンロード.
			break;
        // Waits until no bundle load is pending, then checks the boss controller that
        // DownloadRawAsset requested. It must be loaded before eASSET because LoadEnemy
        // instantiates it through AssetBundleManager.Get.
        case EStep.eBOSS_INFO:      //!< ボスコントローラの読み込み.
            {
                if (AssetBundleManager.IsLoadAll())
                {
                    bool result = AssetBundleManager.IsLoad(m_bossInfoPath);
                    if (result)
                    {
                        m_step = EStep.eASSET;
                    }
                    else
                    {
                        Retry();
                    }
               }
            }
            break;
		// DownloadRequest only queues the loads within this frame, so the step moves to
		// eASSET_WAIT at once.
		case EStep.eASSET:			//!< アセット読み込みリクエスト.
		{
			DownloadRequest();
			m_step = EStep.eASSET_WAIT;
        }
 		break;
		case EStep.eASSET_WAIT:
			// Checks each recorded name, not just whether loads are pending. The &= keeps result
			// false once any name is missing; an empty list leaves it true.
			if(AssetBundleManager.IsLoadAll() && m_fWaitTime <= 0)
			{
                //読み込みの終了待ち.
                bool result = true;
				foreach(var name in m_assetList)
				{
					result &= AssetBundleManager.IsLoad(name);
				}
				if(result)
				{
					SceneChanger.Request(ESceneID.eBATTLE, false);
				}
				else
				{
                    Retry();
				}
			}
			break;
		}
	}

	/// <summary>
	/// バトルマップ読み込み.
	/// </summary>
	void LoadBattleMap()
    {
        // Landform indexes BattleDefine.scMapData for the background and curtain IDs, and timezone
        // is appended. For example, a background ID of 5 with timezone 2 gives
        // "btl_bg/bg_battle_back_005_02".
        int timezone = QuestManager.Scenario.timezone;
        int landform = QuestManager.Scenario.landform;
        
        {
            string name = string.Format("btl_bg/bg_battle_back_{0:D3}_{1:D2}", BattleDefine.scMapData[landform].m_bgId, timezone);
            if (AssetBundleManager.IsLoad(name) == false)
            {
                AssetBundleManager.Load(name, null);
                m_assetList.Add(name);
            }
        }
        {
            // Same pattern for the curtain: a three-digit curtain ID and a two-digit timezone.
            string name = string.Format("btl_curtain/btl_curtain_{0:D3}_{1:D2}", BattleDefine.scMapData[landform].m_curtainId, timezone);
            if (AssetBundleManager.IsLoad(name) == false)
            {
                AssetBundleManager.Load(name, null);
                m_assetList.Add(name);
            }
        }
    }

    /// <summary>
    /// キャラ情報収集.
    /// </summary>
    void SetCharaInfo()
    {
        // Party members are read by slot number, from 1 to scMAX_BATTLE_JOIN_MEMBER. Empty slots
        // return null, and IDs of 0 or below are skipped.
        if (GameStateManager.Party != null)
        {
            PartyInfo info = GameStateManager.Party.Find(QuestManager.PartyNo);
            for (int i = 0; i < GameDefine.scMAX_BATTLE_JOIN_MEMBER; ++i)
            {
                PartyCharaInfo member = info.GetCharaFromNo(i + 1);
                if (member != null)
                {
                    if ((0 < member.cn) && !m_charaIdList.Contains(member.cn))
                    {
                        m_charaIdList.Add(member.cn);
                    }
                }
            }
        }

        //サポートキャラ.
        if (QuestManager.AssistID > 0)
        {
            // The support character is the AssistList entry whose user id matches AssistID. An
            // AssistID of 0 or below, or one not in the list, adds nothing.
            AssistCandidateUserInfo target = QuestManager.AssistList.Find(x => x.user.id == QuestManager.AssistID);
            if (target != null)
            {
                if (target.chara.cn != 0)
                {
                    if (!m_charaIdList.Contains(target.chara.cn))
                    {
                        m_charaIdList.Add(target.chara.cn);
                    }
                }
            }
        }

        // Tutorial battles 3 to 5 add the fixed characters from BattleMain.scTutorialChara.
        // LoadChara3D, LoadSkillEffect and LoadCharaMotion add them for the same three types.
        if (QuestManager.Battle.type == (int)EBattleType.eTUTORIAL_3 ||
            QuestManager.Battle.type == (int)EBattleType.eTUTORIAL_4 ||
            QuestManager.Battle.type == (int)EBattleType.eTUTORIAL_5)
        {
            foreach (BattleCharaParam param in BattleMain.scTutorialChara)
            {
                if (!m_charaIdList.Contains(param.m_charaId))
                {
                    m_charaIdList.Add(param.m_charaId);
                }
            }
        }
    }

	/// <summary>
	/// キャラクター2D読み込み.
	/// </summary>
    void LoadChara2D()
    {
        // バトルに参加するキャラクターを読み込む.
        foreach (int chara in m_charaIdList)
        {
            // Four icon bundles are requested for each character, named with the ID padded to four
            // digits. ID 12, for example, gives "chara_all/all_icon_chara0012" and
            // "cutin/btl_cutin_chara0012".
            string name = string.Empty;

            // スキル発動時のキャラカットイン.
            name = "chara_all/all_icon_chara" + chara.ToString("D4");
            if (AssetBundleManager.IsLoad(name) == false)
            {
                AssetBundleManager.Load(name, null);
                m_assetList.Add(name);
            }

            // スキル発動時のキャラカットイン.
            name = "cutin/btl_cutin_chara" + chara.ToString("D4");
            if (AssetBundleManager.IsLoad(name) == false)
            {
                AssetBundleManager.Load(name, null);
                m_assetList.Add(name);
            }

            // ステータス画面顔.
            name = "chara_face/btl_icon_chara" + chara.ToString("D4");
            if (AssetBundleManager.IsLoad(name) == false)
            {
                AssetBundleManager.Load(name, null);
                m_assetList.Add(name);
            }

            // 白アイコン.
            name = "chara_face_white/white_icon_chara" + chara.ToString("D4");
            if (AssetBundleManager.IsLoad(name) == false)
            {
                AssetBundleManager.Load(name, null);
                m_assetList.Add(name);
            }
        }
    }

	/// <summary>
	/// キャラクター3D読み込み.
	/// </summary>
	void LoadChara3D()
    {
        // バトルに参加するキャラクターを読み込む.
        PartyInfo uitInfo = GameStateManager.Party.Find(QuestManager.PartyNo);
        // The array order must match EEquipmentPart, because LoadCharaModel casts each index to
        // that enum and reads the head entry by eHEAD.
        for (int i = 0; i < GameDefine.scMAX_BATTLE_JOIN_MEMBER; ++i)
        {
            PartyCharaInfo member = uitInfo.GetCharaFromNo(i + 1);
            if (member != null)
            {
                InventoryEquipInfo[] equip = new InventoryEquipInfo[]
                {
                    GameStateManager.Inventory.GetEquip(member.equip.wpn_m),
                    GameStateManager.Inventory.GetEquip(member.equip.wpn_s),
                    GameStateManager.Inventory.GetEquip(member.equip.head),
                    GameStateManager.Inventory.GetEquip(member.equip.body),
                    GameStateManager.Inventory.GetEquip(member.equip.acce_1),
                    GameStateManager.Inventory.GetEquip(member.equip.acce_2),
                };
                LoadCharaModel(member.cn, equip);
            }
        }


        //サポートキャラ.
        if (0 < QuestManager.AssistID)
        {
            // Like SetCharaInfo and LoadSkillEffect, an AssistID missing from AssistList is
            // skipped here. LoadCharaMotion does the same.
            AssistCandidateUserInfo target = QuestManager.AssistList.Find(x => x.user.id == QuestManager.AssistID);
            if (target != null)
            {
                // Support equipment is built from the support character's own equip data instead
                // of the player's inventory, in the same slot order.
                InventoryEquipInfo[] equip = new InventoryEquipInfo[]
                    {
                        new InventoryEquipInfo(target.chara.equip.wpn_m),
                        new InventoryEquipInfo(target.chara.equip.wpn_s),
                        new InventoryEquipInfo(target.chara.equip.head),
                        new InventoryEquipInfo(target.chara.equip.body),
                        new InventoryEquipInfo(target.chara.equip.acce1),
                        new InventoryEquipInfo(target.chara.equip.acce2),
                    };
                LoadCharaModel(target.chara.cn, equip);
            }
        }


        if (QuestManager.Battle.type == (int)EBattleType.eTUTORIAL_3 ||
            QuestManager.Battle.type == (int)EBattleType.eTUTORIAL_4 ||
            QuestManager.Battle.type == (int)EBattleType.eTUTORIAL_5)
        {
            // Tutorial characters get six empty slots. LoadCharaModel therefore uses 0 as the head
            // cn for isLoadHairLow and model ID 0 for each part.
            InventoryEquipInfo[] equip = new InventoryEquipInfo[6];
            foreach (BattleCharaParam param in BattleMain.scTutorialChara)
            {
                LoadCharaModel(param.m_charaId, equip);
            }
        }
    }

	/// <summary>
	/// Requests model bundles for one character: the right and left weapons, helm and body from the
	/// equip array, then face and hair by the character's own ID. isLoadHairLow is true when the
	/// head equipment's model ID is above zero, and every GetAssetPath call receives it. Indices
	/// with no case in the switch and empty paths are skipped. These loads are not added to
	/// m_assetList, so the per-name check in eASSET_WAIT does not include them.
	/// </summary>
	void LoadCharaModel(int chara, InventoryEquipInfo[] equip)
	{
        bool isLoadHairLow = (CharaModel.GetModelIdOrDefault(chara, equip[(int)EEquipmentPart.eHEAD] == null ? 0 : equip[(int)EEquipmentPart.eHEAD].cn, EEquipmentPart.eHEAD) > 0);

        string assetPath = string.Empty;
        for (int i = 0; i < equip.Length; ++i)
        {
            CharaModel.EParts type = CharaModel.EParts.eBODY;
            switch ((EEquipmentPart)i)
            {
                case EEquipmentPart.eMAIN_WEAPON:
                    type = CharaModel.EParts.eWEAPON_R;
                    break;
                case EEquipmentPart.eSUB_WEAPON:
                    type = CharaModel.EParts.eWEAPON_L;
                    break;
                case EEquipmentPart.eHEAD:
                    type = CharaModel.EParts.eHELM;
                    break;
                case EEquipmentPart.eBODY:
                    type = CharaModel.EParts.eBODY;
                    break;
                default:
                    continue;
            }
            InventoryEquipInfo info = equip[i];
            // The model ID is used only when the slot holds equipment; an empty slot asks for
            // model 0.
            int modelCharaId = GameStateManager.GetEquipModelId(info);

            if (info != null)
            {
                assetPath = CharaModel.GetAssetPath(chara, type, modelCharaId, null, isLoadHairLow);
            }
            else
            {
                assetPath = CharaModel.GetAssetPath(chara, type, 0, null, isLoadHairLow);
            }

            if (string.IsNullOrEmpty(assetPath))
            {
                continue;
            }
            AssetBundleManager.Load(assetPath, null);
        }
        // Face and hair pass the character ID itself as the model ID.
        assetPath = CharaModel.GetAssetPath(chara, CharaModel.EParts.eFACE, chara, null, isLoadHairLow); // 表情の読み込み.
        if (string.IsNullOrEmpty(assetPath) == false)
        {
            AssetBundleManager.Load(assetPath, null);
        }
        assetPath = CharaModel.GetAssetPath(chara, CharaModel.EParts.eHAIR, chara, null, isLoadHairLow);
        if (string.IsNullOrEmpty(assetPath) == false)
        {
            AssetBundleManager.Load(assetPath, null);
        }
    }

    /// <summary>
    /// チュートリアル用ダウンロード.
    /// </summary>
    void LoadTutorial()
    {
        // Only the five tutorial types have texture sets. Any other type accepted by
        // IsTutorialBattle leaves tex_names null and loads nothing.
        bool is_tutorial = BattleDefine.IsTutorialBattle((EBattleType)QuestManager.Battle.type);
        if (is_tutorial == true)
        {
            string path = "tutorial/";
            string[] tex_names = null;
            switch ((EBattleType)QuestManager.Battle.type)
            {
                case EBattleType.eTUTORIAL_1:
                    tex_names = scTutorialTexture_1;
                    break;
                case EBattleType.eTUTORIAL_2:
                    tex_names = scTutorialTexture_2;
                    break;
                case EBattleType.eTUTORIAL_3:
                    tex_names = scTutorialTexture_3;
                    break;
                case EBattleType.eTUTORIAL_4:
                    tex_names = scTutorialTexture_4;
                    break;
                case EBattleType.eTUTORIAL_5:
                    tex_names = scTutorialTexture_5;
                    break;
            }
            if (tex_names != null)
            {
                foreach (string name in tex_names)
                {
                    if (AssetBundleManager.IsLoad(path + name) == false)
                    {
                        AssetBundleManager.Load(path + name, null);
                        m_assetList.Add(path + name);
                    }
                }
            }
        }
    }

    /// <summary>
    /// 敵武器のパスを取得.
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    public string GetEnemyWeaponPath(EEquipmentType type)
    {
        // Types with no case below, such as knuckle, dual sword or harp, keep this sword model.
        // Rod and staff share the rod model.
        string objectPath = "model/weapon/enemy_wpn_sword";
        switch (type)
        {
            case EEquipmentType.eSWORD:
                objectPath = "model/weapon/enemy_wpn_sword";
                break;
            case EEquipmentType.eBLADE:
                objectPath = "model/weapon/enemy_wpn_blade";
                break;
            case EEquipmentType.eROD:
            case EEquipmentType.eSTAFF:
                objectPath = "model/weapon/enemy_wpn_rod";
                break;
            case EEquipmentType.eMACE:
                objectPath = "model/weapon/enemy_wpn_mace";
                break;
            case EEquipmentType.eBOW:
                objectPath = "model/weapon/enemy_wpn_bow";
                break;
            case EEquipmentType.eGUN:
                objectPath = "model/weapon/enemy_wpn_gun";
                break;
            case EEquipmentType.eRIFLE:
                objectPath = "model/weapon/enemy_wpn_rifle";
                break;
            case EEquipmentType.eRANCE:
                objectPath = "model/weapon/enemy_wpn_lance";
                break;
            case EEquipmentType.eSPEAR:
                objectPath = "model/weapon/enemy_wpn_spear";
                break;
            case EEquipmentType.eHAMMER:
                objectPath = "model/weapon/enemy_wpn_hammer";
                break;
            case EEquipmentType.eRAPIER:
                objectPath = "model/weapon/enemy_wpn_rapier";
                break;
        }
        return objectPath;
    }

	/// <summary>
	/// Boss battles look only at the first wave and the party enemy numbered 1, while other battles
	/// walk every wave and forward slot. A bundle is requested and recorded only if it is not
	/// already loaded, so enemies sharing a model or motion add one entry.
	/// </summary>
	void LoadEnemy()
	{
        if (QuestManager.Battle.type == (int)EBattleType.eBOSS)
        {
            //タワー.
            Master.BattleInfo btl = QuestManager.Battle;
            Master.WaveParam waveParam = btl.wave[0];
            Master.WaveInfo waveInfo = MasterData.Quest.FindWave(waveParam.cn);
            Master.PartyInfo partyInfo = MasterData.Quest.FindParty(waveParam.party);
            Master.PartyEnemy partyEnemy = partyInfo.FindEnemy(1);//1番目は固定.
            if (partyEnemy != null)
            {
                int enemyId = partyEnemy.enemy_cn;
                Master.EnemyInfo enemyInfo = MasterData.Enemy.Find(enemyId);
                MasterBossDetailDatainfo bossInfo = MasterBossDetailData.Find(enemyInfo.model);

                //モデル読み込み
                string objectPath_4 = "model/enemy/" + bossInfo.m_model;
                if (AssetBundleManager.IsLoad(objectPath_4) == false)
                {
                    AssetBundleManager.Load(objectPath_4, null);
                    m_assetList.Add(objectPath_4);
                }

                //モーション設定
                string motionPath = bossInfo.m_motion;
                // Motion indices 1 to 8 are requested, joining the boss motion prefix and the
                // motion name with an underscore. Index 0 of BossModel.scCharaMotionName is not
                // loaded here.
                for (int i = 1; i < 9; ++i)
                {
                    string bossMotionFileName = "motion/chara/" + motionPath + "_" + BossModel.scCharaMotionName[i];


                    Debug.Log(bossMotionFileName);
                    if (AssetBundleManager.IsLoad(bossMotionFileName) == false)
                    {
                        AssetBundleManager.Load(bossMotionFileName, null);
                        m_assetList.Add(bossMotionFileName);
                    }
                }

                //ボスの情報を先に読み込んでおき、攻撃モーションを取得する。
                string controllerPath = "battle/boss/" + bossInfo.m_info;

                
                // The controller prefab must already be loaded, which the eBOSS_INFO step ensures.
                // An instance is created so its BossEnemyInfo attack list can be read.
                GameObject buffer = (GameObject)GameObject.Instantiate((AssetBundleManager.Get(controllerPath))[0] as GameObject);
                BossEnemyInfo info = buffer.GetComponent<BossEnemyInfo>();

                // Each non-null attack entry can name a collision bundle under battle/boss/ and an
                // effect bundle under battle/boss/effect/; empty names are skipped.
                for (int i = 0; i < info.m_attackInfo.Length; i++)
                {
                    if (info.m_attackInfo[i] != null)
                    {
                        if (!string.IsNullOrEmpty(info.m_attackInfo[i].collisionName))
                        {
                            string col_path = "battle/boss/" + info.m_attackInfo[i].collisionName;
                            if (AssetBundleManager.IsLoad(col_path) == false)
                            {
                                AssetBundleManager.Load(col_path, null);
                                m_assetList.Add(col_path);
                            }
                        }
                        if (!string.IsNullOrEmpty(info.m_attackInfo[i].effectName))
                        {
                            string eff_path = "battle/boss/effect/" + info.m_attackInfo[i].effectName;
                            if (AssetBundleManager.IsLoad(eff_path) == false)
                            {
                                AssetBundleManager.Load(eff_path, null);
                                m_assetList.Add(eff_path);
                            }
                        }
                    }
                }

            }


        }
        else
        {
            Master.BattleInfo btl = QuestManager.Battle;
            for (int waveNo = 0; waveNo < btl.wave.Length; ++waveNo)
            {
                Master.WaveParam waveParam = btl.wave[waveNo];
                Master.WaveInfo waveInfo = MasterData.Quest.FindWave(waveParam.cn);
                Master.PartyInfo partyInfo = MasterData.Quest.FindParty(waveParam.party);
                List<SWaveEnemy> enemyList = new List<SWaveEnemy>();
                // Each forward slot's enemy_no selects the party member. Slots with no member, or
                // whose enemy ID is not in the master, are skipped.
                for (int i = 0; i < waveInfo.forward.Length; ++i)
                {
                    Master.WaveForwardInfo forwardInfo = waveInfo.forward[i];
                    Master.PartyEnemy member = partyInfo.FindEnemy(forwardInfo.enemy_no);
                    if (member != null)
                    {
                        int enemyId = member.enemy_cn;
                        Master.EnemyInfo enemyInfo = MasterData.Enemy.Find(enemyId);
                        if (enemyInfo != null)
                        {
                            int modelId = enemyInfo.model;
                            // The model ID is mapped through the enemy visual table downloaded in
                            // eENEMY_DATA.
                            MasterEnemyDetailDatainfo model = MasterEnemyDetailData.Find(modelId);

                            //モデル読み込み
                            string objectPath_4 = "model/enemy/" + model.m_model;
                            if (AssetBundleManager.IsLoad(objectPath_4) == false)
                            {
                                AssetBundleManager.Load(objectPath_4, null);
                                m_assetList.Add(objectPath_4);
                            }

                            //攻撃タイプ.

                            EEquipmentType weaponType = GameUtil.EquipTypeToEquipmentType((EEquipType)enemyInfo.attack.type);
                            // Species that equip weapons get the generic model for their attack
                            // type, an optional named weapon, and motions chosen by weapon type.
                            // Other species use the motion prefix from their visual entry.
                            if (BattleEnemy.IsWeaponEquip((EEnemyDetailType)enemyInfo.species.kind))
                            {
                                string objectPath = GetEnemyWeaponPath(weaponType);
                                if (AssetBundleManager.IsLoad(objectPath) == false)
                                {
                                    AssetBundleManager.Load(objectPath, null);
                                    m_assetList.Add(objectPath);
                                }

                                MasterEnemyAddDatainfo addData = MasterEnemyAddData.Find(enemyId);
                                // An add-data weapon is loaded only when the entry exists and its
                                // name is neither empty nor NONE.
                                if (addData != null && !string.IsNullOrEmpty(addData.m_weapon) && addData.m_weapon != "NONE")
                                {
                                    string weaponPath = "model/weapon/" + addData.m_weapon;
                                    if (AssetBundleManager.IsLoad(weaponPath) == false)
                                    {
                                        AssetBundleManager.Load(weaponPath, null);
                                        m_assetList.Add(weaponPath);
                                    }
                                }

                                // Defence type 1001 adds the generic enemy shield model. Under the
                                // same add-data rule as the weapon, it also adds a named shield
                                // from model/shield/.
                                if (enemyInfo.defence.type == 1001)
                                {
                                    objectPath = "model/weapon/enemy_wpn_shield";
                                    if (AssetBundleManager.IsLoad(objectPath) == false)
                                    {
                                        AssetBundleManager.Load(objectPath, null);
                                        m_assetList.Add(objectPath);
                                    }


                                    if (addData != null && !string.IsNullOrEmpty(addData.m_shield) && addData.m_shield != "NONE")
                                    {
                                        string shieldPath = "model/shield/" + addData.m_shield;
                                        if (AssetBundleManager.IsLoad(shieldPath) == false)
                                        {
                                            AssetBundleManager.Load(shieldPath, null);
                                            m_assetList.Add(shieldPath);
                                        }
                                    }
                                }


                                //モーションを読み込むタイプの設定.
                                string motionPrefix = EnemyModel.GetMotionPrefix(weaponType);

                                // Weapon-based motion names join the prefix and the motion name
                                // directly, while the visual-based names below insert an
                                // underscore after m_motion. Both load indices 1 to 8.
                                for (int id = 1; id < 9; ++id)
                                {
                                    string motionFileName = "motion/chara/" + motionPrefix + EnemyModel.scCharaMotionName[id];
                                    Debug.Log(motionFileName);
                                    if (AssetBundleManager.IsLoad(motionFileName) == false)
                                    {
                                        AssetBundleManager.Load(motionFileName, null);
                                        m_assetList.Add(motionFileName);
                                    }
                                }

                            }
                            else
                            {
                                //モーション設定
                                for (int id = 1; id < 9; ++id)
                                {
                                    string motionFileName = "motion/chara/" + model.m_motion + "_" + EnemyModel.scCharaMotionName[id];
                                    Debug.Log(motionFileName);
                                    if (AssetBundleManager.IsLoad(motionFileName) == false)
                                    {
                                        AssetBundleManager.Load(motionFileName, null);
                                        m_assetList.Add(motionFileName);
                                    }
                                }
                            }
                        }


                    }
                }
            }
        }
	}

    /// <summary>
    /// スキル演出読み込み.
    /// </summary>
    void LoadSkillEffect()
    {
        // バトルに参加するキャラクターを読み込む.
        PartyInfo uitInfo = GameStateManager.Party.Find(QuestManager.PartyNo);
        // Visits the same party slots, support character and tutorial characters as LoadChara3D,
        // one skill effect each.
        for (int i = 0; i < GameDefine.scMAX_BATTLE_JOIN_MEMBER; ++i)
        {
            PartyCharaInfo member = uitInfo.GetCharaFromNo(i + 1);
            if (member != null)
            {
                LoadSkillEffect(member.cn);
            }
        }
        //サポートキャラ.
        if (0 < QuestManager.AssistID)
        {
            AssistCandidateUserInfo target = QuestManager.AssistList.Find(x => x.user.id == QuestManager.AssistID);
            if (target != null)
            {
                LoadSkillEffect(target.chara.cn);
            }
        }

        if (QuestManager.Battle.type == (int)EBattleType.eTUTORIAL_3 ||
            QuestManager.Battle.type == (int)EBattleType.eTUTORIAL_4 ||
            QuestManager.Battle.type == (int)EBattleType.eTUTORIAL_5)
        {
            foreach (BattleCharaParam param in BattleMain.scTutorialChara)
            {
                LoadSkillEffect(param.m_charaId);
            }
        }
    }

    /// <summary>
    /// IDs of 0 or below leave the name empty and load nothing. ID 12 gives
    /// "battle/effect/skill/fx_skill_0012".
    /// </summary>
    void LoadSkillEffect(int charaId)
    {
        string name = string.Empty;

        if (charaId > 0)
        {
            name = "battle/effect/skill/" + string.Format("fx_skill_{0:D4}", charaId);
        }

        if (!string.IsNullOrEmpty(name))
        {
            if (AssetBundleManager.IsLoad(name) == false)
            {
                AssetBundleManager.Load(name, null);
                m_assetList.Add(name);
            }
        }
    }

    /// <summary>
    /// フリックスキル補助セットアップ.
    /// </summary>
    void DownloadFlickData(int flickId)
    {
        // Flick IDs of 0 or below and the unacquired marker are ignored. Otherwise the flick's
        // entry in MasterFlick, stored by DownloadMasterFlickData, supplies the effect, target
        // object and display part bundle names.
        if (flickId <= 0)
        {
            return;
        }
        if (flickId == BattleDefine.scFlickUnacquired)
        {
            // フリック未習得.
            return;
        }
        BattleFlickSkillInfo flickInfo = MasterFlick.Find(flickId);
        if (flickInfo != null)
        {
            //スキル表示用エフェクト.
            string name = "battle/effect/flick/" + flickInfo.m_effectName;
            if (!string.IsNullOrEmpty(name))
            {
                if (AssetBundleManager.IsLoad(name) == false)
                {
                    AssetBundleManager.Load(name, null);
                    m_assetList.Add(name);
                }
            }
            //オブジェクト.
            name = "battle/flick/AtkTarget_F_" + flickInfo.m_colName;
            if (!string.IsNullOrEmpty(name))
            {
                if (AssetBundleManager.IsLoad(name) == false)
                {
                    AssetBundleManager.Load(name, null);
                    m_assetList.Add(name);
                }
            }
            //部位パーツ.
            name = "battle/flick/" + flickInfo.m_dispName;
            if (!string.IsNullOrEmpty(name))
            {
                if (AssetBundleManager.IsLoad(name) == false)
                {
                    AssetBundleManager.Load(name, null);
                    m_assetList.Add(name);
                }
            }
        }
    }

    /// <summary>
    /// キャラクターモーション読み込み.
    /// </summary>
    void LoadCharaMotion()
    {
        {
            PartyInfo uitInfo = GameStateManager.Party.Find(QuestManager.PartyNo);
            for (int i = 0; i < GameDefine.scMAX_BATTLE_JOIN_MEMBER; ++i)
            {
                PartyCharaInfo member = uitInfo.GetCharaFromNo(i + 1);
                if (member != null)
                {
                    // Party members use their main weapon from the inventory, and the support
                    // character uses one built from its own data. Tutorial characters pass null,
                    // so LoadCharaBaseMotion falls back to their default weapon.
                    LoadCharaBaseMotion(member.cn, GameStateManager.Inventory.GetEquip(member.equip.wpn_m));
                }
            }
        }

        //サポートキャラ.
        if (0 < QuestManager.AssistID)
        {
            AssistCandidateUserInfo target = QuestManager.AssistList.Find(x => x.user.id == QuestManager.AssistID);
            if (target != null)
            {
                InventoryEquipInfo info = new InventoryEquipInfo(target.chara.equip.wpn_m);
                LoadCharaBaseMotion(target.chara.cn, info);
            }
        }

        if (QuestManager.Battle.type == (int)EBattleType.eTUTORIAL_3 ||
            QuestManager.Battle.type == (int)EBattleType.eTUTORIAL_4 ||
            QuestManager.Battle.type == (int)EBattleType.eTUTORIAL_5)
        {
            foreach (BattleCharaParam param in BattleMain.scTutorialChara)
            {
                LoadCharaBaseMotion(param.m_charaId, null);
            }
        }
    }

    /// <summary>
    /// キャラクター入手済みのモーション読み込みを行います.
    /// </summary>
    void LoadCharaBaseMotion(int charaID, InventoryEquipInfo info)
    {
        // A missing item or a cn of 0 falls back to the character's default main weapon. If that
        // weapon is not in the master table, the type stays sword and both flick IDs stay 0, so no
        // flick motion or data is loaded.
        int weaponCn = 0;
        EEquipmentType type = EEquipmentType.eSWORD;

        if (info != null)
        {
            weaponCn = info.cn;
        }

        if (weaponCn == 0)
        {
            weaponCn = GameStateManager.GetDefaultEquipCn(charaID, EEquipmentPart.eMAIN_WEAPON);
        }

        Master.EquipInfo weapon = MasterData.Equip.Find(weaponCn);
        int skill = 0;
        int passive = 0;

        if (weapon != null)
        {
            type = GameUtil.EquipTypeToEquipmentType((EEquipType)weapon.type);
            // The weapon's up flick feeds the eFLICK_U slot below, and its left flick feeds
            // eFLICK_L.
            passive = weapon.flick != null ? weapon.flick.up : 0;
            skill = weapon.flick != null ? weapon.flick.left : 0;
        }

        // The weapon type picks the motion prefix; the sword default and types without a case use
        // Slash000_. A bow, for example, gives names starting with "motion/chara/Bow001_".
        string motionPath = "Slash000_";
        //モーション設定
        switch (type)
        {
            case EEquipmentType.eSWORD:     //剣
            case EEquipmentType.eMACE:      //メイス.
                motionPath = "Slash000_";
                break;
            case EEquipmentType.eKNUKCLE:   //ナックル
                motionPath = "Blow000_";
                break;
            case EEquipmentType.eHAMMER:    //ハンマー
            case EEquipmentType.eBLADE:     //ブレード
                motionPath = "Slash001_";
                break;
            case EEquipmentType.eROD:
            case EEquipmentType.eSTAFF:     //杖.
                motionPath = "Magic000_";
                break;
            case EEquipmentType.eDUALSWORD: //双剣
                motionPath = "Dual000_";
                break;
            case EEquipmentType.eGUN:
                motionPath = "Bow000_";
                break;
            case EEquipmentType.eBOW:
                motionPath = "Bow001_";
                break;
            case EEquipmentType.eRIFLE:
                motionPath = "Bow002_";
                break;
            case EEquipmentType.eSPEAR:     //槍.
            case EEquipmentType.eRAPIER:    //レイピア.
                motionPath = "Thrust000_";
                break;
            case EEquipmentType.eRANCE:     //ランス.
                motionPath = "Thrust001_";
                break;
            case EEquipmentType.eHARP:      //ハープ.
                motionPath = "Harp000_";
                break;
        }

        // Visits each motion index from 1 to eNUM minus one. The two flick indices load the
        // weapon's flick motion and flick assets instead of a prefix-based motion.
        for (int i = 1; i < (int)CharaModel.ECharaMotion.eNUM; ++i)
        {
            string name = "motion/chara/" + motionPath + CharaModel.scCharaMotionName[i];
            if (i == (int)CharaModel.ECharaMotion.eFLICK_L)
            {
                DownloadFlickMotion(skill);
                DownloadFlickData(skill);
            }
            else if (i == (int)CharaModel.ECharaMotion.eFLICK_U)
            {
                DownloadFlickMotion(passive);
                DownloadFlickData(passive);
            }
            else if (string.IsNullOrEmpty(name) == false)
            {
                if (AssetBundleManager.IsLoad(name) == false)
                {
                    AssetBundleManager.Load(name, null);
                    m_assetList.Add(name);
                }
            }
        }
    }

    /// <summary>
    /// フリックスキル補助セットアップ.
    /// </summary>
    void DownloadFlickMotion(int flickId)
    {
        // Applies the same ID filtering as DownloadFlickData but requests only the flick's motion
        // bundle from motion/chara/.
        if (flickId <= 0)
        {
            return;
        }
        if (flickId == BattleDefine.scFlickUnacquired)
        {
            // フリック未習得.
            return;
        }
        BattleFlickSkillInfo flickInfo = MasterFlick.Find(flickId);
        if (flickInfo != null)
        {
            //スキルモーション.
            string name = "motion/chara/" + flickInfo.m_motionName;
            if (!string.IsNullOrEmpty(name))
            {
                if (AssetBundleManager.IsLoad(name) == false)
                {
                    AssetBundleManager.Load(name, null);
                    m_assetList.Add(name);
                }
            }
        }
    }
    
	/// <summary>
	/// Builds the raw list for DownloadRawAsset: every battle BGM, one battle voice per collected
	/// character, and the tutorial movies. Clearing first lets a retry rebuild it. An enum value of
	/// 3 would give "sound/BGM_003.dat", and character 12 gives "sound/VO_BATTLE_0012.dat".
	/// </summary>
	void SetRawAssetList()
    {
        m_rawAssetList.Clear();

		for(int i = 0; i < scBGMList.Length; ++i)
		{
			string assetName = "sound/BGM_"+((int)scBGMList[i]).ToString("D3")+".dat";
			m_rawAssetList.Add(assetName);
		}

		foreach(int chara in m_charaIdList)
		{
			string voiceName = "VO_BATTLE_" + chara.ToString("D4");
			string assetName = "sound/" + voiceName + ".dat";
			m_rawAssetList.Add(assetName);
		}

        bool is_tutorial = BattleDefine.IsTutorialBattle((EBattleType)QuestManager.Battle.type);
        if (is_tutorial == true)
        {
            SetTutorialDownloadData();
        }
    }

    /// <summary>
    /// チュートリアル用データの保持.
    /// </summary>
    void SetTutorialDownloadData()
    {
        // Tutorial 1 adds no raw files, and tutorial 5 adds one extra BGM file besides its movie.
        switch ((EBattleType)QuestManager.Battle.type)
        {
            case EBattleType.eTUTORIAL_1:
                break;
            case EBattleType.eTUTORIAL_2:
                {
                    m_rawAssetList.Add("movie/OP_4.dat");
                    m_rawAssetList.Add("movie/OP_5.dat");
                    m_rawAssetList.Add("movie/OP_6.dat");
                }
                break;
            case EBattleType.eTUTORIAL_3:
                {
                    m_rawAssetList.Add("movie/OP_7.dat");
                    m_rawAssetList.Add("movie/OP_8.dat");
                    m_rawAssetList.Add("movie/OP_9.dat");
                }
                break;
            case EBattleType.eTUTORIAL_4:
                {
                    m_rawAssetList.Add("movie/OP_10.dat");
                    m_rawAssetList.Add("movie/OP_11.dat");
                }
                break;
            case EBattleType.eTUTORIAL_5:
                {
                    m_rawAssetList.Add("movie/OP_12.dat");

                    m_rawAssetList.Add("sound/BGM_099.dat");
                }
                break;
        }
    }

    /// <summary>
    /// バトルに必要なアセットのダウンロード
    /// </summary>
    IEnumerator DownloadRawAsset()
	{
		// A downloader component is added for this transfer and destroyed once it reports, whether
		// or not it succeeded. eNONE counts as success alongside eSUCCESS.
		AssetDownloader_Data downloader = gameObject.AddComponent<AssetDownloader_Data>();

		yield return StartCoroutine(downloader.Download(m_rawAssetList.ToArray()));

		bool success = false;
		switch(downloader.Result)
		{
        case EDownloadResult.eSUCCESS:
        case EDownloadResult.eNONE:
			success = true;
			break;
		default:
			success = false;
			break;
		}
		Destroy(downloader);

		// ダウンロード完了したら次へ.
		if (success)
		{
            // Boss battles load the boss controller bundle here, before the other battle bundles,
            // because LoadEnemy instantiates it; eBOSS_INFO then waits for it.
            if (QuestManager.Battle.type == (int)EBattleType.eBOSS)
            {
                //ボスイベント.
                Master.BattleInfo btl = QuestManager.Battle;
                Master.WaveParam waveParam = btl.wave[0];
                Master.WaveInfo waveInfo = MasterData.Quest.FindWave(waveParam.cn);
                Master.PartyInfo partyInfo = MasterData.Quest.FindParty(waveParam.party);
                Master.PartyEnemy partyEnemy = partyInfo.FindEnemy(1);//1番目は固定.
                if (partyEnemy != null)
                {
                    int enemyId = partyEnemy.enemy_cn;
                    Master.EnemyInfo enemyInfo = MasterData.Enemy.Find(enemyId);
                    MasterBossDetailDatainfo bossInfo = MasterBossDetailData.Find(enemyInfo.model);

                    //ボスコントローラ読み込み
                    string bossPath = "battle/boss/" + bossInfo.m_info;
                    // The path is stored so eBOSS_INFO can check it. The m_assetList entry does
                    // not last, because DownloadRequest clears the list at eASSET.
                    m_bossInfoPath = bossPath;
                    if (AssetBundleManager.IsLoad(m_bossInfoPath) == false)
                    {
                        AssetBundleManager.Load(m_bossInfoPath, null);
                        m_assetList.Add(m_bossInfoPath);
                    }

                    //boss情報の待ち時間待ち状態に入る.
                    m_step = EStep.eBOSS_INFO;
                }
            }
            else
            {
                m_step = EStep.eASSET;
            }
        }
		else
		{
            Retry();
		}
	}

    /// <summary>
    /// バトルに必要なアセットのダウンロード
    /// </summary>
    IEnumerator DownloadRequireData()
    {
        // Downloads the asset set tagged for battle timing, with the same success rule as
        // DownloadRawAsset, then starts the raw file download.
        AssetDownloader_Data downloader = gameObject.AddComponent<AssetDownloader_Data>();

        yield return StartCoroutine(downloader.Download(EAssetDownloadTiming.eBATTLE));

        bool success = false;
        switch (downloader.Result)
        {
            case EDownloadResult.eSUCCESS:
            case EDownloadResult.eNONE:
                success = true;
                break;
            default:
                success = false;
                break;
        }
        Destroy(downloader);

        // ダウンロード完了したら次へ.
        if (success)
        {
            m_step = EStep.eASSET_RAW;
            StartCoroutine(DownloadRawAsset());
        }
        else
        {
            Retry();
        }
    }

    /// <summary>
    /// Every failure in the chain ends here. The step becomes eERROR, which Update ignores, and a
    /// popup reports that the battle data failed to load and asks the player to try again with a
    /// better connection.
    /// </summary>
    void Retry()
	{
		m_step = EStep.eERROR;
		PopupManager.Create("バトルデータの読み込みに失敗しました。\r\n通信環境のいいところで再度お試しください。", EAction.ePROGRESS, RetryConfirm, ESEMenuKind.eWINDOW_OPEN);
	}

	void RetryConfirm(EAction act)
	{
		// Confirming restarts from eINIT, so every master table and download is requested again.
		// m_charaIdList and m_fWaitTime keep their values.
		m_step = EStep.eINIT;
	}
}
