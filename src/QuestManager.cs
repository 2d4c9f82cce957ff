/*
 * Runs one quest at a time from static state. Load or LoadMemory resolve the quest, section,
 * battle and scenario from master data, then start a download of the section's .dat script.
 * DownloadQuest reads the script, Analysis splits it into ordered scenario (eADV) and battle
 * (eBTL) blocks in m_vEventList, and Start hands control to Next. Next moves m_iProgress forward
 * one block per call and requests the matching scene. At the end of the list it either calls the
 * quest-finish API (normal mode) or loads the next queued section (memory mode). BattleWin, Giveup
 * and Continue report to the server based on the block at m_iProgress, and QuestGet clears the run
 * and chooses the follow-up scene.
 */
using UnityEngine;
using System.Collections.Generic;


/// <summary>
/// クエスト管理マネージャ
/// </summary>
public static class QuestManager
{
    //! クエスト実行モード
    public enum EMode
    {
        /// <summary>
        /// Only eNORMAL calls the quest start and finish APIs and runs battles. eMEMORY skips every
        /// battle. eRAID only changes IsNextBattle, and any other mode follows the non-normal
        /// paths.
        /// </summary>
        eNORMAL,
        eMEMORY,
        eDEBUG,
        eRAID,
    }

    //! クエストタイプ
    public enum EQuestType
    {
        /// <summary>
        /// Values are cast directly from the master data's integer type field, so they must keep
        /// these numbers.
        /// </summary>
        eNone = 0,
        eTutorial = 100,            //! チュートリアル
        eMain = 101,
        eSide = 102,
        eItem = 103,
        eKizuna = 104,           //キャラクター同士の絆クエストのタイプ
        eFree = 201,
        eSpecial = 202,
        eRoot = 301,
        eWeek = 410,                // 週替わりクエスト(生放送)
        eWeek_MON = 411,            // 週替わりクエスト(毎週曜日1)
        eWeek_TUE = 412,            // 週替わりクエスト(毎週曜日2)
        eWeek_WED = 413,            // 週替わりクエスト(毎週曜日3)
        eWeek_THU = 414,            // 週替わりクエスト(毎週曜日4)
        eWeek_FRI = 415,            // 週替わりクエスト(毎週曜日5)
        eWeek_SAT = 416,            // 週替わりクエスト(毎週曜日6)
        eWeek_SUN = 417,            // 週替わりクエスト(毎週曜日7)
        eEvent = 402,              //! イベントクエスト
        eChallenge = 501,           //! チャレンジクエスト
        eEventFree = 403,         //! イベントフリー
    }

    //! 進行タイプ
    public enum EType
    {
        /// <summary>
        /// eADV blocks carry script text in sContent; eBTL blocks carry empty text and only mark
        /// where a battle starts.
        /// </summary>
        eADV,
        eBTL,
    }
    /// <summary>
    /// Queued (quest, section) pair that memory mode loads in order each time a section's block
    /// list ends.
    /// </summary>
    private class LoadQuestInfo
    {
        public LoadQuestInfo(int _quest, int _sec)
        {
            quest = _quest;
            section = _sec;
        }

        public int quest { get; set; }

        public int section { get; set; }
    }
    //! 1ブロック
    public struct stEvent
    {
        /// <summary>
        /// Analysis sets iID to -1 on ADV blocks and leaves it as it was on battle blocks, because
        /// the same struct variable is reused.
        /// </summary>
        public EType eType;
        public int iID;
        public string sContent;
    }


    //! セクションをメモリに乗せておき順に再生するバッファ
    static List<LoadQuestInfo> m_vScenarioList = new List<LoadQuestInfo>();


    /// <summary>
    /// Set by each load call, then read by Start, Next and the battle result methods to choose
    /// between server and local paths.
    /// </summary>
    static EMode m_eMode;
    /// <summary>
    /// Scene that Next returns to after the last memory-mode section.
    /// </summary>
    static string m_sPrevScene;
    //! クエストのスクリプト(.dat拡張子のアセットの中身)
    //ダウンロード後にこいつの中身を操作してゲームを進行する
    static string m_sScript;
    //! クエスト情報
    static EQuestType m_eQuestType;
    /// <summary>
    /// Taken from the loaded section's scenario entry and used to look up m_sBattleInfo.
    /// </summary>
    static int m_iBattleID;
    static int m_iQuestID;
    static int m_iSection;
    //! 協力者ユーザー
    static int m_iAssistUserID;
    //! AI操作かどうか
    static bool m_bAssistAI;
    //! AIの初期配置
    static int m_iAssistPosition;
    //! クエストマスター情報
    static Master.QuestList m_sInfo;
    //! ワールドID
    static int m_iWorldID;
    //! ロケーション情報
    static int m_iLocationID;
    //! ワールド初期座標
    static Vector3 m_vWorldPosi;
    //! ワールド初期座標のオフセット
    static Vector2 m_vWorldOffset;
    //! バトル情報
    static Master.BattleInfo m_sBattleInfo;
    //! シナリオ情報
    static Master.ScenarioInfo m_sScenario;
    //! クエスト結果
    static bool m_bWin;
    //! 前回のユーザーステータス
    static UserStatusInfo m_lastUserStatus;

    //! 現在進行度
    static int m_iProgress = -1;
    //! 戦闘時パーティー番号
    static int m_iPartyNo = 1;
    //! 追加：進行ブロック格納領域
    static List<stEvent> m_vEventList = new List<stEvent>();
	//! お気に入りリスト
	static FavParamList m_sFavList = new FavParamList();

	//! 前回のロケーションID
	static int m_iPrevLocationID = 100;

	/// <summary>
	/// Set to true only after the quest-start API succeeds without an AP shortage.
	/// </summary>
	static bool m_bReturn;

	//! 前回のシーン
	static string m_lastScene = string.Empty;
	//! 前回戦闘時のパーティー
	static List<CharaInfo> m_lastPartyCharaInfo = new List<CharaInfo>();
	//! 前回戦闘時のベネディクション
	static BenedictionInfo m_lastBenedictionInfo = new BenedictionInfo();
	//! 使用禁止キャラリスト
	static List<int> m_vDisableCharaList = new List<int>();

	//! 関係図の解放キャラ
	static List<int> m_vUnlockCorrelationChara = new List<int>();
	//! 関係図の解放矢印
	static List<int> m_vUnlockCorrelationArrow = new List<int>();
	//! アシスト候補リスト
	static List<AssistCandidateUserInfo> m_sAssistList = new List<AssistCandidateUserInfo>();


	/// <summary>
	/// An entry whose user id matches the assist id and whose type is 3 makes BattleStart and
	/// BattleFinish send that id as the second id and 0 as the first.
	/// </summary>
	public static List<AssistCandidateUserInfo> AssistList
	{
		get { return m_sAssistList; }
		set { m_sAssistList = value; }
	}


    public static EMode Mode
        {
        get { return m_eMode; } 
        }
    public static int WorldID
        {
        get { return m_iWorldID; } 
        set { m_iWorldID = value; } 
        }
    public static int LocationPrev
        {
        get { return m_iPrevLocationID; }
        set { m_iPrevLocationID = value; }
        }
    public static int Location                  //!< ロケーション情報
        {
        get { return m_iLocationID; } 
        set { m_iLocationID = value; }
        }
    public static int PartyNo                   //!< パーティー番号
        {
        get { return m_iPartyNo; } 
        set { m_iPartyNo = value; }
        }
    public static bool IsReturn                 //!< シーンから離実行かどうか
        {
        get { return m_bReturn; } 
        set { m_bReturn = value; }
        }
    public static Vector3 WorldPosi             //!< ワールド初期座標
        {
        get { return m_vWorldPosi; } 
        set { m_vWorldPosi = value; }
        }
    public static Vector2 WorldOffset           //!< ワールド初期座標のオフセット
        {
        get { return m_vWorldOffset; } 
        set { m_vWorldOffset = value; }
        }
    public static bool Win                      //!< クエスト結果
        {
        get { return m_bWin;} 
        set { m_bWin = value; }
        }
    public static ResponseGet Bonus            //!< ボーナス情報
        {
        get { return m_sGetInfo; }
        }
    public static string PrevScene              //!< 前回のシーン
        {
        get { return m_sPrevScene; }
        set { m_sPrevScene = value; }
        }
    public static List<int> DisableChara        //!< 使用禁止キャラリスト
        {
        get { return m_vDisableCharaList; } 
        set { m_vDisableCharaList = value; }
        }
	public static UserStatusInfo LastUserStatus   //!< ユーザーステータス
	{
		get { return m_lastUserStatus; }
	}
	public static string LastScene               //!< 前回のシーン
		{
		get { return m_lastScene; }
		}
	public static List<CharaInfo> LastPartyCharaInfo    //!< 前回戦闘時のパーティー
		{
		get { return m_lastPartyCharaInfo; }
		}
	public static BenedictionInfo LastBenedictionInfo   //!< 前回戦闘時のベネディクション
		{
		get { return m_lastBenedictionInfo; }
		}
    public static Master.BattleInfo Battle      //!< バトル情報
        {
        get { return m_sBattleInfo; }
        }
    public static Master.ScenarioInfo Scenario  //!< シナリオ情報
        {
        get { return m_sScenario; }
        }
    public static EQuestType QuestType          //!< クエストタイプ
        {
        get { return m_eQuestType; }
        }
    public static int BattleID
        {
        get { return m_iBattleID; }
        }
    public static int ID
        {
        get { return m_iQuestID; }
        }
    
    public static int AssistID
        {
        get { return m_iAssistUserID; }
        set { m_iAssistUserID = value; }
        }
    public static bool AssistAI
        {
        get { return m_bAssistAI; }
        set { m_bAssistAI = value; }
        }
    public static int AssistPosition
        {
        get { return m_iAssistPosition; }
        set { m_iAssistPosition = value; }
        }
    //! 進行中かどうか
    public static bool IsProgress
        {
        // True from parsing until Reset or a list clear, including between the last block and the
        // finish response.
        get { return 0 < m_vEventList.Count; }
        }


    public static int Section
        {
        get { return m_iSection; }
        }

    public static Master.QuestList Info
        {
        get { return m_sInfo; }
        }

    //! 現在の進行情報
    public static stEvent Current
        {
        // Indexes by m_iProgress without a check, so reading it while progress is -1 or past the
        // end throws.
        get { return m_vEventList[m_iProgress]; }
        }

	//! ramでの戦闘引き継ぎ情報-------------------------------------------
	public static int ClearTime
	{
		// Sent to BattleContinue together with WaveNo.
		get { return m_clearTime; }
		set { m_clearTime = value; }
	}
	public static int WaveNo
	{
		get { return m_wave; }
		set { m_wave = value; }
	}

	//! 関係図解放--------------------------------------------------------
	public static List<int> UnlockCorrelationChara
	{
		get { return m_vUnlockCorrelationChara; }
		set { m_vUnlockCorrelationChara = value; }
	}
	public static List<int> UnlockCorrelationArrow
	{
		get { return m_vUnlockCorrelationArrow; }
		set { m_vUnlockCorrelationArrow = value; }
	}
	/// <summary>
	/// Empties the existing lists in place, so any references already handed out also see them
	/// empty.
	/// </summary>
	public static void ClearUnlockCorrelation()
	{
		m_vUnlockCorrelationChara.Clear();
		m_vUnlockCorrelationArrow.Clear();
	}

	//! ロケーションを保存
	public static void SaveLocation(int worldCn)
    {
        // One key per world id, so each world remembers its own last location.
        PlayerPrefs.SetInt("lastLocation" + worldCn, Location);
    }
	//! ロケーションを読み込み
	public static void LoadLocation( int worldCn, int initId )
    {
        // Falls back to initId when nothing has been saved for this world.
        Location = PlayerPrefs.GetInt("lastLocation" + worldCn, initId);
    }

	//! お気に入りリストに加算
	public static void AddFavPoint( int chID, int pt )
    {
        // The points build up over one run, are sent with QuestFinish, and are cleared when a run
        // starts.
        m_sFavList.Add(chID, pt);
    }

	//! シナリオ読み込み
	public static void Load(int quest, int section, EMode mode = EMode.eNORMAL)
	{
		// Ignored while a download is pending. DownloadQuest or Reset clears the flag.
		if (m_bLoading) { return; }

		//イベントタイトル遷移時の保持
		if (EMode.eNORMAL == m_eMode)
		{
			// Tests the mode of the previous load, because m_eMode is only assigned further down.
			// A memory-mode chain therefore keeps the scene saved when it began.
			m_sPrevScene = Application.loadedLevelName;
		}




		//マスター情報から、引数のクエストと章を取得
		Master.QuestList info = MasterData.Quest.Find(quest);
		m_sInfo = info;
		//クエストの種別をマスター情報からセット
		EQuestType eQuestType = (EQuestType)info.type;
		//引数をそのまま代入
		m_iQuestID = quest;
		m_iSection = section;
        //章情報から、バトルIDセット
		m_iBattleID = info.FindScenario(section).battle;
		//AssistIDを初期化
		m_iAssistUserID = 0;
		//クエスト種別をセット
		m_eQuestType = eQuestType;
		//EMode引数をそのまま代入
		m_eMode = mode;
		//バトルIDから、バトルマスターデータを取得
		m_sBattleInfo = MasterData.Quest.FindBattle(m_iBattleID);
		//マスター情報から、章を検索し、セット。
		m_sScenario = m_sInfo.FindScenario(section);
		// Cleared before the lookup so that a quest with no saved progress never skips a battle
		// based on an earlier quest's status.
		m_sStatus = null;
		//進行しているクエストのゲーム内ストレージ上の情報を受け取る。

		QuestInfo questInfo = GameStateManager.Quest.Find(quest);
		//進行しているクエスト情報があればstatusをそちらの情報で上書きしている模様
		if( questInfo != null )
		{
			// This saved section status lets Next skip a battle that was already cleared.
			m_sStatus = questInfo.GetSection( section );
		}

        //ロードする章のアセットパスを生成。
		string strAssetPath = System.IO.Path.Combine("adv/scenario/", m_sScenario.asset_path + ".dat");
        // For example, asset_path "a01" gives "adv/scenario/a01.dat", which is the key looked up
        // in the asset version list.
        VersionData assetInfo = new VersionData();
		//strAssetPathに基づいて、対象アセットがあれば、データを入れる
		if (GameStateManager.RawAssetVersionList.TryGetValue(strAssetPath, out assetInfo))
		{
            // Set before the download so that repeated calls return early until DownloadQuest
            // runs.
            m_bLoading = true;
			AssetLoader.Download(assetInfo, DownloadQuest);
		}
		else{
			// The fields assigned above stay in place even though nothing is loaded.
			PopupManager.Create( "指定されたクエストが存在しません", null, ESEMenuKind.eWINDOW_OPEN );
			Debug.LogWarning(strAssetPath + "がAssetListに見つかりません");
		}

	}

    //! 思い出モード読み込み 残りの章をリストに保持しておき、シナリオの終端で順に読み込む
	public static void LoadMemory(int quest)
	{
		// Same pending-download guard as Load.
		if (m_bLoading) { return; }

		// Saved unconditionally, because this scene is where Next returns after the final queued
		// section.
		m_sPrevScene = Application.loadedLevelName;

		//マスター情報から、引数のクエストを取得
		Master.QuestList info = MasterData.Quest.Find(quest);
		// Queues sections 2 through scenario.Length under info.cn. For example, a length of 3
		// queues sections 2 and 3, while section 1 is loaded right away below.
		m_vScenarioList.Clear();
		for (int sec = 1; sec < info.scenario.Length; sec++)
		{
			m_vScenarioList.Add(new LoadQuestInfo(info.cn, sec + 1));

		}


		//マスター情報から、引数のクエストと章を取得
		Master.QuestList questInfo = MasterData.Quest.Find(quest);
		m_sInfo = questInfo;
		//クエストの種別をマスター情報からセット
		EQuestType eQuestType = (EQuestType)questInfo.type;
		//引数をそのまま代入
		m_iQuestID = quest;
		// Memory playback always starts from the first section.
		m_iSection = 1;
		//章情報から、バトルIDセット
		m_iBattleID = questInfo.FindScenario(1).battle;
		//AssistIDを初期化
		m_iAssistUserID = 0;
		//クエスト種別をセット
		m_eQuestType = eQuestType;
		// Set before downloading so that Start skips the quest-start API and Next skips battles.
		m_eMode = EMode.eMEMORY;
		//バトルIDから、バトルマスターデータを取得
		m_sBattleInfo = MasterData.Quest.FindBattle(m_iBattleID);
		//マスター情報から、章を検索し、セット。
		m_sScenario = m_sInfo.FindScenario(1);

		//ロードする章のアセットパスを生成。
		string strAssetPath = System.IO.Path.Combine("adv/scenario/", m_sScenario.asset_path + ".dat");
		// Same lookup and download as Load, except a missing asset only shows the popup.
		VersionData assetInfo = new VersionData();
		if (GameStateManager.RawAssetVersionList.TryGetValue(strAssetPath, out assetInfo))
		{
			m_bLoading = true;
			AssetLoader.Download(assetInfo, DownloadQuest);
		}
		else
		{
			PopupManager.Create("指定されたクエストが存在しません", null, ESEMenuKind.eWINDOW_OPEN);
		}
	}

    //! デバッグ読み込み
	public static void Load(TextAsset txtAsset)
	{
		// Plays a text asset directly with no download. Memory mode means no server calls, and
		// battles are skipped.
		m_eMode = EMode.eMEMORY;
		m_sPrevScene = Application.loadedLevelName;
		m_iQuestID = 0;
		m_iSection = 1;
		m_iBattleID = 0;
		m_iAssistUserID = 0;
		m_eQuestType = EQuestType.eNone;
		// The text is parsed right away; Analysis appends to the list cleared just after this.
		m_sScript = txtAsset.text.Trim();
		m_iProgress = -1;
		m_vEventList.Clear();
		Analysis(m_sScript);
		Start();
	}
    //! デバックロード
    public static void DebugLoad(int quest, int section, EMode mode = EMode.eNORMAL)
	{
		
		//マスター情報から、引数のクエストと章を取得
		Master.QuestList info = MasterData.Quest.Find(quest);
		// Fills the same quest fields as Load, but starts no download, does not check the loading
		// flag and reads no saved status.
		m_sInfo = info;
		//クエストの種別をマスター情報からセット
		EQuestType eQuestType = (EQuestType)info.type;
		//引数をそのまま代入
		m_iQuestID = quest;
		m_iSection = section;
		//章情報から、バトルIDセット
		m_iBattleID = info.FindScenario(section).battle;
		//AssistIDを初期化
		m_iAssistUserID = 0;
		//クエスト種別をセット
		m_eQuestType = eQuestType;
		//EMode引数をそのまま代入
		m_eMode = mode;
		//バトルIDから、バトルマスターデータを取得
		m_sBattleInfo = MasterData.Quest.FindBattle(m_iBattleID);
		//マスター情報から、章を検索し、セット。
		m_sScenario = m_sInfo.FindScenario(section);
		
	}
	//!< DL
	static void DownloadQuest( EDownloadResult result )
    {
        // Cleared for every result so a later Load is accepted, even after a failure.
        m_bLoading = false;
		switch (result)
		{
		case EDownloadResult.eSUCCESS:
			m_sFavList.Clear();
			m_iProgress = -1;
            m_bWin = false;
            m_sGetInfo = null;
			// Builds the same relative path as the lookup key in Load, then resolves it to a local
			// file.
			string strFilePath = GameDefine.GetAssetFullPath("adv/scenario/" + m_sScenario.asset_path + ".dat");
            
            // A missing file yields an empty string. After parsing this becomes one ADV block
            // containing only a line break.
            string contents = FileManager.LoadFromLocal(strFilePath, string.Empty);            
            m_sScript = contents.Trim();
			m_iProgress = -1;
			// Both lists are cleared first, because Analysis only appends to them.
			m_vEventList.Clear();
			m_vDisableCharaList.Clear();
            Analysis(m_sScript);
			//スタート
			Start();
			break;
		// A failed download leaves the event list empty, so no playback starts.
		case EDownloadResult.eNOTFOUND:
			PopupManager.Create("指定されたクエストが存在しません", null, ESEMenuKind.eWINDOW_OPEN);
			break;
		case EDownloadResult.eFAILED:
		case EDownloadResult.eVERSION_ERROR:
		case EDownloadResult.eNONE:
			PopupManager.Create("クエストデータの解析に失敗しました", null, ESEMenuKind.eWINDOW_OPEN);
			break;
		default:
			break;
		}
	}

	/// <summary>
	/// Raid mode always answers true and other non-normal modes false. In normal mode it checks the
	/// block after m_iProgress; for example, progress 0 over [ADV, BTL] returns true.
	/// </summary>
	static bool IsNextBattle()
	{
		if (m_eMode == EMode.eRAID) { return true; }
		if (m_eMode != EMode.eNORMAL) { return false; }

		if (0 >= m_vEventList.Count) { return false; }
		else
		{
			int next = m_iProgress + 1;
			if (next >= m_vEventList.Count) { return false; }
			else
			{
				return (m_vEventList[next].eType == EType.eBTL);
			}
		}
	}

	/// <summary>クエスト情報を解析</summary>
	static void Analysis(string content)
	{
		// The struct is reused for every block; adding it to the list copies its current values.
		stEvent sEvent = new stEvent();
		// Splits only on CRLF, so a file using bare LF line endings parses as a single line.
		string[] lines = content.Split(new string[] {"\r\n"}, System.StringSplitOptions.None);
		string advContent = string.Empty;
		foreach (string s in lines)
		{
			string[] cont = s.Split(',');
			// Only a line whose first comma-separated field is exactly "battle" starts a battle
			// block.
			if (cont[0].CompareTo("battle") == 0)
			{
				// Any text collected so far is flushed as an ADV block first, so block order
				// follows the file.
				if (false == string.IsNullOrEmpty(advContent))
				{
					sEvent.eType = EType.eADV;
					sEvent.sContent = advContent;
					sEvent.iID = -1;
					m_vEventList.Add(sEvent);
				}
				advContent = string.Empty;
				sEvent.eType = EType.eBTL;
				sEvent.sContent = string.Empty;
				m_vEventList.Add(sEvent);

				// 使用禁止キャラを記憶
				foreach (string param in cont)
				{
					// Every integer field on the battle line is added to the disabled-character
					// list. For example, "battle,12,x,7" adds 12 and 7.
					int index = 0;
					if (int.TryParse(param, out index))
					{
						m_vDisableCharaList.Add(index);
					}
				}

			}
			else
			{
				// Other lines collect with CRLF restored. For example, "a\r\nbattle,3\r\nb" yields
				// ADV("a\r\n"), BTL and ADV("b\r\n").
				advContent += s + "\r\n";
			}
		}
		// Flushes the text after the last battle line, or the whole file when it has no battle
		// line.
		if (false == string.IsNullOrEmpty(advContent))
		{
			sEvent.eType = EType.eADV;
			sEvent.sContent = advContent;
			sEvent.iID = -1;
			m_vEventList.Add(sEvent);
		}

	}

	static void Start( )
    {
        // Resets per-run state. This also happens when the AP-recovery retry calls Start again.
        m_sFavList.Clear();
        m_iProgress = -1;
        m_bWin = false;
        m_sGetInfo = null;
		
		if (EMode.eNORMAL == m_eMode)
		{
			//現在のワールド、ロケーションを保存
			SaveLocation(WorldID);
			// Records the location the quest was entered from.
			m_iPrevLocationID = Location;


			// 前回の情報を保存
			m_lastUserStatus = GameStateManager.User.status;
			m_lastScene = SceneChanger.Instance.NowScene;


			//通常時はクエスト開始API実行し、結果に応じて分岐
			NetworkManager.QuestStart( m_iQuestID, m_iSection, (res) =>
            {

            if (res == EAction.ePROGRESS) {
                // API status 4 opens the AP-recovery popup. A retry re-sends the start request
                // through Start, and any other choice resets the run.
                if (GameStateManager.ResData.api.status == 4) {
	                    PopupManager.CreateRecoverAP (
	                        (EAction act) => 
	                         {
	                            if (act == EAction.eRETRY) {
	                                Start ();
	                            } else {
	                                Reset ();
	                            }
	                        },
	                        ESEMenuKind.eALEAT
	                    );
	                } else {
	                    //無事クエスト開始ができますた。
	                    m_bReturn = true;
	                    // Moves progress from -1 to the first block.
	                    Next ();
	                }
	            } else {
	                    // A failed start request resets the run without changing scene.
	                    Reset ();
	            }
            } );
		}
		else
		{
			// 思い出モードはクエスト開始API実行しない
			Next();
		}
	}
	//!< バトルコンティニュー
	public static void Continue(int item, bool benediction = false, APIResult del = null)
    {
        // With no blocks loaded, the player is sent home instead.
        if (0 >= m_vEventList.Count) {
			SceneChanger.Request( ESceneID.eHOME, false );
            return;
        }

        // Reads the block at m_iProgress, so this needs progress to be inside the list. ADV blocks
        // and memory mode send nothing.
        switch (m_vEventList[m_iProgress].eType)
        {
        case EType.eADV:
            break;
        case EType.eBTL:
			if (m_eMode != EMode.eMEMORY)
			{
                NetworkManager.BattleContinue(m_iQuestID, m_iSection, m_iPartyNo, item, del, m_clearTime, m_wave, (benediction == true) ? 1 : 0);
            }
            break;
        }
    }

	//!< バトル断念（敗北）
	public static void Giveup(int clearTime = 0, int wave = 0)
	{
		// Same empty-list fallback to home as Continue.
		if (0 >= m_vEventList.Count) {
			SceneChanger.Request( ESceneID.eHOME, false );
			return;
		}


		switch (m_vEventList[m_iProgress].eType)
		{
			case EType.eADV:
				break;
			case EType.eBTL:
				// Memory mode treats giving up as moving past the battle.
				if (m_eMode == EMode.eMEMORY)
				{
					Debug.Log("思い出モードのためバトルをスキップします");
					Next();
				}
				else
				{
					// Server chain: give up the battle, refresh the quest list, clear the run and
					// queue refresh, flag the give-up, then load the release-battle scene.
					NetworkManager.BattleGiveup(m_iQuestID, m_iSection, m_iPartyNo, (result) =>
					{
						NetworkManager.QuestList((ret) =>
						{

							Reset();

							NetworkManager.AssistList(null);

							m_iProgress = -1;
							m_vEventList.Clear();
							GameStateManager.IsBattleGiveup = true;

							SceneChanger.Request( ESceneID.eRELEASEBATTLE, false );

						});
					}, clearTime, wave);
				}
				break;
		}
	}


	//!< バトル勝利
	public static void BattleWin(DropInfo drop = null, UseInfo use = null, List<int> achievement = null, FavParamList fav = null, APIResult del = null, int clearTime = 0, int wave = 0)
    {
        // The callback still gets ePROGRESS before the home request, so callers waiting on it
        // continue.
        if (0 >= m_vEventList.Count) {
            if(del != null) del(EAction.ePROGRESS);
            SceneChanger.Request( ESceneID.eHOME, false );
            return;
        }

        switch (m_vEventList[m_iProgress].eType)
        {
        case EType.eADV:
            if(del != null) del(EAction.ePROGRESS);
            break;
        case EType.eBTL:
			if (m_eMode == EMode.eMEMORY)
			{
				if (del != null) del(EAction.ePROGRESS);
				Debug.Log("思い出モードのためバトルをスキップします");
			}
			else
			{
				// The assist id goes in one of two slots. For example, assist 55 matching a type-3
				// candidate sends (0, 55); otherwise it sends (55, 0), and no assist sends (0, 0).
				int useApID = m_iAssistUserID;
				int useBpID = 0;

				AssistCandidateUserInfo assistCandidateUserInfo = AssistList.Find(x => x.user.id == m_iAssistUserID && x.type == 3);
				if (assistCandidateUserInfo != null)
				{

					useApID = 0;
					useBpID = m_iAssistUserID;

				}

				NetworkManager.BattleFinish(m_iQuestID, m_iSection, m_iPartyNo, useApID, useBpID, fav, drop, use, achievement, del, clearTime, wave);


			}
			break;
        }
        // Set on every path that reaches the switch, including ADV blocks and memory mode, but not
        // on the empty-list return.
        m_bWin = true;
    }
    
	//!< バトル終了（クライアントミッションのみ）
	public static void BattleFinishMission(int enemyCount, List<BattleMissionEnemyInfo> enemyList, int dropCount, int herbCount, int panaceaCount, int flickCount, int skillCount,
	    List<BattleMissionChainInfo> chainList, int weakAttackCount, int shieldDefenceCount, int shieldBreakCount, int jumpAttackCount,
	    List<BattleMissionConditionInfo> conditionList, APIResult del = null)
	{
	    // Only forwards the mission counters under the current quest and section; progress and the
	    // run's state do not change.
	    NetworkManager.BattleFinishMission(m_iQuestID, m_iSection, enemyCount, enemyList, dropCount, herbCount, panaceaCount, flickCount, skillCount,
        chainList, weakAttackCount, shieldDefenceCount, shieldBreakCount, jumpAttackCount, conditionList, del);
	}

	//終了
	public static void Quit()
    {
        Reset();
    }

    //! リセット
    static void Reset()
    {
        // Ids go to -1. The disabled-character list, memory queue and favourite list are left as
        // they are, so callers clear what they need.
        m_iQuestID = -1;
        m_iSection = -1;
        m_iBattleID = -1;
        m_iAssistUserID = 0;
        m_iProgress = -1;
        m_vEventList.Clear();
        // Lifts the pending-download guard so a new Load is accepted.
        m_bLoading = false;
    }

    //! 終了処理
    //クエストの終了。
    static void QuestFinish(EAction result)
    {
        // Only a successful finish stores the reward response (read through Bonus) and refreshes
        // the quest list, which then continues in QuestGet.
        if (result != EAction.ePROGRESS) { return; }

		m_sGetInfo = GameStateManager.ResData.get;

        NetworkManager.QuestList(QuestGet);
    }

	//パーティーメンバー選択画面に飛ぶかを判定。
	static bool IsGotoPartySelect()
	{
		bool ret = true;
		// The five tutorial battle types go straight to battle; every other type opens party
		// select first.
		EBattleType battleTypeID = (EBattleType)m_sBattleInfo.type;
		switch(battleTypeID)
		{
			case EBattleType.eTUTORIAL_1:
			case EBattleType.eTUTORIAL_2:
			case EBattleType.eTUTORIAL_3:
			case EBattleType.eTUTORIAL_4:
			case EBattleType.eTUTORIAL_5:
				ret = false;
				break;
			default:
				ret = true;
				break;
		}
		return ret;
	}


   //クエスト終了通信終了後の処理
	static void QuestGet(EAction result)
	{
		if (result != EAction.ePROGRESS)
		{
			return;
		}

			// After quest 1 section 1 the run resets and section 2 loads at once. Reset first is
			// needed, because it clears the loading flag that would make Load return early.
			if ((Info.cn == 1) && (m_iSection == 1))//チュートリアルクエスト1-1であれば
			{
				//クエスト1-1であれば1章第2シナリオパートへ進ませる(直でシナリオを読み込む)。

				Reset();
				m_iProgress = -1;
				m_vEventList.Clear();
				m_vDisableCharaList.Clear();

				QuestManager.Load(1, 2, QuestManager.EMode.eNORMAL);

				return;
			}

				Reset();
				// Checked against the refreshed quest state, after QuestList has returned.
				bool isComplete = MasterData.Quest.IsComplete(GameStateManager.Quest.Find(Info.cn));
				if (isComplete)
				{
					ClearTutorial();
				}


				NetworkManager.AssistList( null );

				m_iProgress = -1;
				m_vEventList.Clear();
				m_vDisableCharaList.Clear();
				// Completed main, side and bond quests open the result scene, and completed item
				// quests open the card result. Free quests clear the repop state of the current
				// location. Every other case returns to the previous scene.
				switch ((EQuestType)Info.type)
				{
					case EQuestType.eMain:
					case EQuestType.eSide:
					case EQuestType.eKizuna:
						if (isComplete)
						{
							SceneChanger.Request( ESceneID.eQUESTRESULT, false );
							return;
						}
						break;
					case EQuestType.eItem:
						if (isComplete)
						{
							SceneChanger.Request( ESceneID.eQUESTRESULTCARD, false );
							return;
						}
						break;
					case EQuestType.eFree:
						FieldMapRepopManager.RepopClear(m_iLocationID);

						break;
					case EQuestType.eEvent:
					case EQuestType.eEventFree:
						break;
				}

				SceneChangeToPrev();

	}


	//次へ
	public static void Next()
	{
		Debug.Log( ELogType.eADV, "次の進行へ" );
		// An empty list means there is nothing to play, so the player is sent home.
		if (0 >= m_vEventList.Count) {
			SceneChanger.Request( ESceneID.eHOME, false );
			return;
		}

		m_iProgress++;
		// Past the last block, the run either reports completion or continues with the memory
		// queue.
		if (m_iProgress >= m_vEventList.Count)
		{
			Debug.Log( ELogType.eADV, "シナリオの終端" );
			if (EMode.eNORMAL == m_eMode)
			{
				// The finish call carries the accumulated favourite points; QuestFinish handles
				// the response.
				NetworkManager.QuestFinish(m_iQuestID, m_iSection, m_sFavList, QuestFinish);
            }
            else
            {
                // The queued Load runs while m_eMode is already eMEMORY, so m_sPrevScene is kept.
                // Its download restarts the loop through DownloadQuest, Start and Next.
                m_iProgress = -1;
                m_vEventList.Clear();

				//次のシナリオ情報がメモリに存在するか判定し読み込む
				if (0 < m_vScenarioList.Count)
				{
					//リストの要素が存在するなら要素を呼び出して渡す
					QuestManager.Load(m_vScenarioList[0].quest, m_vScenarioList[0].section, QuestManager.EMode.eMEMORY);
					//読み終わった要素はリストから削除する
					m_vScenarioList.RemoveAt(0);
				}
				else
				{
					// Runs when the queue is empty, returning to the scene saved when LoadMemory
					// began.
					SceneChanger.Request(m_sPrevScene, false);
				}
            }
            return;
		}
		
		switch (m_vEventList[m_iProgress].eType)
		{
		case EType.eADV:


				Debug.Log( ELogType.eADV, "次のシナリオへ" );
				// ADV blocks hand off to the scenario loading scene.
				SceneChanger.Request(ESceneID.eLOADADV, false);
				break;
		case EType.eBTL:

			// Skipped by recursing into the next block, so consecutive battles are all passed
			// over.
			if (m_eMode == EMode.eMEMORY)
			{
				Debug.Log(ELogType.eADV, "思い出モードのためバトルをスキップします");
				Next();
			}
			else if ((m_sStatus != null) && (0 >= m_sStatus.clear) && (m_sStatus.battle != null) && (0 < m_sStatus.battle[0].clear_count))
			{
				// The saved section is not cleared, but its first battle has a clear count, so the
				// battle is skipped after the popup.
				PopupManager.Create("バトルはすでにクリア済みです。\r\nバトルをスキップします。", (EAction act) =>
				{
					Next();
				}, ESEMenuKind.eWINDOW_OPEN);
			}
			else if ((0 >= m_iAssistUserID) && (IsGotoPartySelect()))
			{
				// パーティ選択画面遷移
				m_iProgress--;
				// Progress was stepped back so the next Next call, after party selection, reaches
				// this same battle block again.
				SceneChanger.Request(ESceneID.ePARTYSELECT, false);
			}
			else
			{
				Debug.Log(ELogType.eADV, "バトルへ");


				// バトル開始APIを呼んでおく
				int useApID = m_iAssistUserID;
				// Same assist-id split as in BattleWin.
				int useBpID = 0;

				AssistCandidateUserInfo assistCandidateUserInfo = AssistList.Find(x => x.user.id == m_iAssistUserID && x.type == 3);
				if (assistCandidateUserInfo != null)
				{

					useApID = 0;
					useBpID = m_iAssistUserID;

				}
				NetworkManager.BattleStart(m_iQuestID, m_iSection, m_iPartyNo, useApID, useBpID, (res) =>
				{
					if (res == EAction.ePROGRESS)
					{
						if (GameStateManager.ResData.api.status == 4)
						{
							// On AP shortage, progress is stepped back. A retry calls Next to
							// request the same battle again, and cancelling leaves progress one
							// block back.
							m_iProgress--;
							PopupManager.CreateRecoverAP(
								(EAction act) =>
								{
									if (act == EAction.eRETRY)
                                    {
                                            Next();
                                        }
									},
									ESEMenuKind.eALEAT
								);
						}
						else
						{
							GotoBattle();
						}
					}
					else
					{
						// A failed start request also steps back, so a later Next retries this
						// battle.
						m_iProgress--;
					}
				});

			}


			break;
		}
    }

    //! ベネディクション情報を更新する
    public static void UpdateBenediction()
    {
        // A null benediction leaves the previous snapshot in place.
        if (GameStateManager.Benediction != null)
        {
            m_lastBenedictionInfo = GameStateManager.Benediction;
        }
    }

	/// <summary>戦闘へ</summary>
	static void GotoBattle()
	{
		// Snapshots the party for m_iPartyNo and the benediction before the battle scene loads.
		// Unlike UpdateBenediction, null is copied too.
		m_lastPartyCharaInfo = GameStateManager.GetPartyCharaList(m_iPartyNo);


		m_lastBenedictionInfo = GameStateManager.Benediction;

		SceneChanger.Request( ESceneID.eLOADBATTLE, false );
	}


	/// <summary>
	/// フィールド/関係図へ戻る
	/// </summary>
	public static void SceneChangeToPrev()
	{

		string lastScene = LastScene.ToLower();

		// 関係図から来た場合
		if (IsLastSceneCorrelation())
		{
            // Returns to the correlation diagram when the quest was entered from it.
            SceneChanger.Request(ESceneID.eCORRELATIONDIAGRAM, false);
			return;
		}

		// フィールドへ戻る
		int country = GameStateManager.Common.LastCountry;
		// Otherwise the last field map is restored.
		GameStateManager.ChangeLastFieldMap();
	}


    /// <summary>
    /// 前回が関係図へ戻るシーンのものかを判定する
    /// </summary>
    public static bool IsLastSceneCorrelation()
    {
        // Drops the first character of the enum name and compares ignoring case, so
        // eCORRELATIONDIAGRAM matches "correlationdiagram". The empty initial LastScene gives
        // false.
        return LastScene.ToLower() == ESceneID.eCORRELATIONDIAGRAM.ToString().Substring(1).ToLower();
    }

    /// <summary>クエスト1-1,1-2,1-3クリア時のチュートリアル処理</summary>
    static void ClearTutorial()
	{
		// Only chapter 1, sections 1 to 3, report a tutorial step; any other section sends
		// nothing.
		if (Info.chapter == 1)
		{
			// 節
			switch (Info.section)
			{
				case 1:
					NetworkManager.TutorialClear(ETutorial.eMAIN_1ST_QUEST, null);
					
					break;
				case 2:
					NetworkManager.TutorialClear(ETutorial.eMAIN_2ND_QUEST, null);
					break;
				case 3:
					NetworkManager.TutorialClear(ETutorial.eMAIN_3RD_QUEST, null);
					break;

				default:
					break;
			}
		}
	}
	
	/// <summary>
	/// Saved status of the loaded section, or null when the player has no stored progress for this
	/// quest.
	/// </summary>
	static QuestStatusInfo m_sStatus;
    /// <summary>
    /// Sent to BattleContinue along with m_wave.
    /// </summary>
    static int m_clearTime = 0;
    static int m_wave = 0;
	
    //! ローディング中はtrue 
    static bool m_bLoading = false;
	/// <summary>
	/// Reward response taken from the finish call; cleared whenever a run starts.
	/// </summary>
	static ResponseGet m_sGetInfo;

}
